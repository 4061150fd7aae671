/*
 * Window shown after a level. UIInit and UIDataChanged both cast the data to LevelCompleteUI1Data
 * and fill the level and coin labels, so showing it again while open just refreshes them.
 */
using BrivaRix.CallaVik.View.Data;
using BrivaRix.UIFramework;
using UnityEngine.UI;

namespace BrivaRix.HiGame.View
{
    /// <summary>
    /// 关卡完成界面：等级、金币和下一关按钮
    /// </summary>
    public class LevelCompleteUI : UIWindowBase
    {
        public Text LevelLabel;
        public Text GoldLabel;

        public override void UIInit(IUIData uiData)
        {
            // Any other IUIData type throws InvalidCastException.
            SetUI((LevelCompleteUI1Data)uiData);
        }

        public override void UIDataChanged(IUIData uiData)
        {
            SetUI((LevelCompleteUI1Data)uiData);
        }

        private void SetUI(LevelCompleteUI1Data uiData)
        {
            LevelLabel.text = "Level " + uiData.LastLevel;
            GoldLabel.text = uiData.GoldCoinNum.ToString();
        }

        /// <summary>
        /// Closes this window, starts the next level and shows the mini wheel again.
        /// </summary>
        public void OnClickNext()
        {
            // Closing needs only the window path, so null data is passed; PlayNext and
            // ShowTurnTable then run in that order.
            MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetLevelCompleteUIWindowData(null));
            MonoSingleton<PlayViewController>.Instance.PlayNext();
            MonoSingleton<PlayViewController>.Instance.ShowTurnTable();
        }
    }
}
