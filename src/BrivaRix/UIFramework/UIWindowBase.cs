using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面基类
    /// </summary>
    public class UIWindowBase : MonoBehaviour
    {
        /// <summary>
        /// 界面打开时调用
        /// </summary>
        public virtual void UIInit(IUIData uiData)
        {
        }

        /// <summary>
        /// 已打开的界面收到新数据时调用
        /// </summary>
        public virtual void UIDataChanged(IUIData uiData)
        {
        }

        /// <summary>
        /// 广告条显示时调用
        /// </summary>
        public virtual void ShowBanner(BannerType bannerType, float bannerHeight)
        {
        }
    }
}
