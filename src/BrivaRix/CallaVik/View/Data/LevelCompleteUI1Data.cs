using BrivaRix.UIFramework;

namespace BrivaRix.CallaVik.View.Data
{
    /// <summary>
    /// 关卡完成界面参数
    /// </summary>
    public class LevelCompleteUI1Data : IUIData
    {
        /// <summary>
        /// 玩家最新等级
        /// </summary>
        public int LastLevel { get; set; }
        /// <summary>
        /// 玩家拥有的金币数量
        /// </summary>
        public int GoldCoinNum { get; set; }
    }
}
