/*
 * Starts the game. After ResourceManager.LoadAll, it builds a PlayController, hands the controller
 * and itself to the PlayViewController singleton, shows the play window and requests a banner ad.
 * As IPlayController, it answers the view by opening the level-complete, extra-reward or clue
 * window with values read from the rules controller and ExtraMgr. EndGame closes the play window.
 */
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.Model;
using BrivaRix.CallaVik.View.Data;
using BrivaRix.Common.Interface;
using BrivaRix.UIFramework;
using SelbeRix.Ads.Scripts;

namespace BrivaRix.HiGame.Controller
{
    /// <summary>
    /// 游戏入口：读取资源，创建玩法控制，打开游戏界面，显示广告条，处理系统弹窗
    /// </summary>
    public class GameController : MonoSingleton<GameController>, IPlayController
    {
        private PlayController playController;
        private IPlayViewController playViewController;

        private void Start()
        {
            ResourceManager.LoadAll();
            playController = new PlayController();
            playViewController = MonoSingleton<PlayViewController>.Instance;
            // Init runs before ShowPlayWindow, so the view holds both controllers before the
            // window opens.
            playViewController.Init(this, playController);
            playViewController.ShowPlayWindow();
            // The banner callback maps the ad position to the UI's BannerType and forwards the
            // height to every open window.
            AdsManager.ShowBanner((tempPos, tempHeight) =>
            {
                MonoSingleton<HiUIManager>.Instance.ShowBanner(tempPos == AdPosition.Top ? BannerType.Top : BannerType.Bottom, tempHeight);
            });
        }

        /// <summary>
        /// 打开玩法界面请求的弹窗
        /// </summary>
        public void RequestSystemTip(string targetName)
        {
            // Unknown names fall through to default and open nothing.
            switch (targetName)
            {
                case "LevelCompleteUI":
                    // If GetGameState has already reported Finsih, maxLevelId is the next level's
                    // number, e.g. 4 after finishing level 3.
                    MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetLevelCompleteUIWindowData(new LevelCompleteUI1Data
                    {
                        LastLevel = playController.maxLevelId,
                        GoldCoinNum = playController.Coin,
                    }));
                    break;
                case "ExtraUI":
                    // OpenCollectButton is true exactly when reward progress has reached
                    // FullNumber.
                    MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetExtraUIWindowData(new ExtraUIData
                    {
                        NowCollectNumber = ExtraMgr.Instance.NowCollectNumber,
                        FullNumber = ExtraMgr.Instance.FullNumber,
                        AddGoldNumber = ExtraMgr.Instance.RewardNumber,
                        OpenCollectButton = playController.ExtraFullState(),
                        BannerHeight = playController.bannerHeight,
                        BannerAdPosType = playController.BannerType,
                    }));
                    break;
                case "ClueUI":
                    // Ad readiness and the coin count are read at the moment the window is
                    // requested.
                    MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetClueUIWindowData(new ClueUIShowData
                    {
                        PayGoldNumber = playController.CuleCost,
                        nowCanShowRV = AdsManager.IsRewardedVideoReady(),
                        BannerHeight = playController.bannerHeight,
                        BannerAdPosType = playController.BannerType,
                        nowCoinNum = playController.Coin,
                    }));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 结束游戏，关闭玩法界面
        /// </summary>
        public void EndGame()
        {
            playViewController.Close();
        }
    }
}
