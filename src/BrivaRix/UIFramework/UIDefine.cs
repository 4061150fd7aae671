namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面数据
    /// </summary>
    public interface IUIData
    {
    }

    /// <summary>
    /// 界面类型：弹窗显示在普通界面之上
    /// </summary>
    public enum UIType
    {
        Normal,
        PopUp,
    }

    /// <summary>
    /// 打开界面的参数：预制体路径、类型、数据
    /// </summary>
    public class WindowData
    {
        public string Path;
        public UIType UIType;
        public IUIData UIData;
    }

    /// <summary>
    /// 广告条类型
    /// </summary>
    public enum BannerType
    {
        None,
        Bottom,
        Top,
    }

    /// <summary>
    /// 界面布局使用的广告条位置
    /// </summary>
    public enum BannerAdPosType
    {
        None,
        Top,
        Bottom,
    }
}
