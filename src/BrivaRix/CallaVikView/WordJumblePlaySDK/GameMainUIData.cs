/*
 * Plain data bundle for the main game screen, implementing IUIData so it can pass through the UI
 * framework. Each of the three items has a cost, an owned count and a show flag, and ExtraState
 * carries the None or Full value of ExtraStateType.
 */
using BrivaRix.UIFramework;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    /// <summary>
    /// 额外奖励按钮状态
    /// </summary>
    public enum ExtraStateType
    {
        None,
        Full
    }

    /// <summary>
    /// 游戏主界面数据
    /// </summary>
    public class GameMainUIData : IUIData
    {
        public int Gold;
        public int LevelId;
        public bool ThemeOpen;
        public string ThemeInfo;
        public bool ShowClueAnimation;
        public int ClueCost;
        public int OwnClueNum;
        public bool ClueShow;
        public int HintCost;
        public int OwnHintNum;
        public bool HintShow;
        public int SuperHintCost;
        public int OwnSuperHintNum;
        public bool SuperHintShow;
        public BannerAdPosType BannerAdPosType;
        public int BannerHeight;
        public int TopSafeArea;
        public string BgResourcesId;
        public bool ExtraShow;
        public ExtraStateType ExtraState;
    }
}
