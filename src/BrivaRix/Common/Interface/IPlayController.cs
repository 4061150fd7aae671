namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// 外壳提供给玩法界面的接口
    /// </summary>
    public interface IPlayController
    {
        /// <summary>
        /// 打开系统弹窗
        /// </summary>
        void RequestSystemTip(string targetName);
        /// <summary>
        /// 结束游戏
        /// </summary>
        void EndGame();
    }
}
