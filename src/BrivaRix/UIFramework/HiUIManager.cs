/*
 * Opens windows by instantiating prefabs from Resources, keyed by path, so each path has at most
 * one live instance. Showing a path that is already open passes the new data to UIDataChanged
 * instead of creating another. Windows are parented under Normal or PopUp children created on
 * first show. Close destroys and unregisters a window, and ShowBanner forwards banner info to
 * every registered window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面管理：按路径打开、刷新、关闭界面，弹窗放在普通界面之上
    /// </summary>
    public class HiUIManager : MonoSingleton<HiUIManager>
    {
        private Transform normalRoot;
        private Transform popUpRoot;
        /// <summary>
        /// 已打开的界面，按预制体路径
        /// </summary>
        private Dictionary<string, GameObject> windowDic = new Dictionary<string, GameObject>();

        /// <summary>
        /// 打开界面；已打开则刷新数据
        /// </summary>
        public GameObject Show(WindowData windowData)
        {
            GameObject tempObj;
            // An entry whose object was destroyed elsewhere compares equal to null, so the window
            // is recreated.
            if (windowDic.TryGetValue(windowData.Path, out tempObj) && tempObj != null)
            {
                UIWindowBase tempOpen = tempObj.GetComponent<UIWindowBase>();
                if (tempOpen != null)
                {
                    tempOpen.UIDataChanged(windowData.UIData);
                }
                return tempObj;
            }
            if (normalRoot == null)
            {
                // Both roots are created together, so popUpRoot is set whenever normalRoot is.
                // PopUp is added second, and as the later sibling it renders above Normal under
                // Unity UI ordering.
                normalRoot = new GameObject("Normal").AddComponent<RectTransform>();
                normalRoot.SetParent(transform);
                popUpRoot = new GameObject("PopUp").AddComponent<RectTransform>();
                popUpRoot.SetParent(transform);
            }
            // Resources.Load returns null for a missing prefab, and Instantiate then throws.
            tempObj = Object.Instantiate(Resources.Load<GameObject>(windowData.Path));
            // Example: path "UI/Pop/ClueUI" names the object "ClueUI"; a path without '/' keeps
            // its full text because LastIndexOf gives -1.
            tempObj.name = windowData.Path.Substring(windowData.Path.LastIndexOf('/') + 1);
            tempObj.transform.SetParent(windowData.UIType == UIType.PopUp ? popUpRoot : normalRoot);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.transform.localScale = Vector3.one;
            // 先登记再初始化，初始化中可能再打开别的界面
            windowDic[windowData.Path] = tempObj;
            UIWindowBase tempWindow = tempObj.GetComponent<UIWindowBase>();
            if (tempWindow != null)
            {
                tempWindow.UIInit(windowData.UIData);
            }
            return tempObj;
        }

        /// <summary>
        /// 关闭该路径的界面
        /// </summary>
        public void Close(WindowData windowData)
        {
            GameObject tempObj;
            if (windowDic.TryGetValue(windowData.Path, out tempObj))
            {
                // The entry is removed even when its object is already destroyed, so the next Show
                // creates a fresh window.
                windowDic.Remove(windowData.Path);
                if (tempObj != null)
                {
                    Object.Destroy(tempObj);
                }
            }
        }

        /// <summary>
        /// 把广告条信息交给所有打开的界面
        /// </summary>
        public void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            // Iterates a copy of the values, so a window that opens or closes windows inside
            // ShowBanner does not break the enumeration.
            foreach (GameObject tempObj in new List<GameObject>(windowDic.Values))
            {
                UIWindowBase tempWindow = tempObj != null ? tempObj.GetComponent<UIWindowBase>() : null;
                if (tempWindow != null)
                {
                    tempWindow.ShowBanner(bannerType, bannerHeight);
                }
            }
        }
    }
}
