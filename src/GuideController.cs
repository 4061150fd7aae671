/*
 * Drives the tutorial overlay, where cells register under an id. ShowGuide opens the guide window
 * and gives each requested cell a fresh MoveLayer node under that window, scaled by the value from
 * SetScale and paired with the window's canvas order; it then places the hand effect on the first
 * lifted cell. HideGuide reverses this: cells are reset, MoveLayers destroyed, the hand returned
 * to the pool and the window closed. The two lists record what ShowGuide lifted so that HideGuide
 * undoes exactly that.
 */
using System.Collections.Generic;
using BrivaRix.UIFramework;
using UnityEngine;

/// <summary>
/// 新手引导：登记可提升的元素，打开引导层，把元素提到遮罩之上并显示手指特效
/// </summary>
public class GuideController : Singleton<GuideController>
{
    /// <summary>
    /// 额外奖励按钮的引导id，避开卡牌id
    /// </summary>
    public const int ExtraButtonGuideId = 1000;

    /// <summary>
    /// 引导显示中
    /// </summary>
    public bool IsShowing { get; private set; }

    private Dictionary<int, GuideCellController> guideCellDic = new Dictionary<int, GuideCellController>();
    private List<GuideCellController> liftCellList = new List<GuideCellController>();
    private List<GameObject> moveLayerList = new List<GameObject>();
    private Transform handEffect;
    private float moveScale = 1;

    /// <summary>
    /// 登记引导元素，同id以最后一次为准
    /// </summary>
    public void RegisterInGuideArray(GuideCellController cell)
    {
        guideCellDic[cell.GuideId] = cell;
    }

    /// <summary>
    /// 记录界面缩放，提升的元素保持同样大小
    /// </summary>
    public void SetScale(float scale)
    {
        moveScale = scale;
    }

    /// <summary>
    /// 引导层画布的层级
    /// </summary>
    public int GetCanvasLayer()
    {
        // Loads the guide window's prefab from Resources on every call and reads the sortingOrder
        // of its root Canvas without instantiating it.
        return Resources.Load<GameObject>(PlayViewManager.GetGuideUIWindowData().Path).GetComponent<Canvas>().sortingOrder;
    }

    /// <summary>
    /// 打开引导层，提升指定id的元素，添加手指特效
    /// </summary>
    public void ShowGuide(List<int> guideIds, string effectName)
    {
        if (IsShowing)
        {
            // Showing again first undoes the previous guide, so earlier cells are put back before
            // new ones are lifted.
            HideGuide();
        }
        IsShowing = true;
        Transform tempWindow = MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetGuideUIWindowData()).transform;
        int tempLayer = GetCanvasLayer();
        for (int i = 0; i < guideIds.Count; i++)
        {
            GuideCellController tempCell;
            // Ids with no registered cell, or whose cell has been destroyed, are skipped, so
            // liftCellList can end up shorter than guideIds.
            if (!guideCellDic.TryGetValue(guideIds[i], out tempCell) || tempCell == null)
            {
                continue;
            }
            tempCell.SetSourceDataBeforeLeave();
            // 移动层先与原父物体重合，再带着世界位置移到引导层下
            RectTransform tempMoveLayer = tempCell.SetMoveLayerEqualSourceTransform(new GameObject("MoveLayer").AddComponent<RectTransform>());
            tempMoveLayer.SetParent(tempWindow);
            // Set after parenting, this replaces the scale kept by SetParent with the value from
            // SetScale, which is 1 unless set.
            tempMoveLayer.localScale = Vector3.one * moveScale;
            tempCell.MoveLayer(tempMoveLayer, tempLayer);
            liftCellList.Add(tempCell);
            moveLayerList.Add(tempMoveLayer.gameObject);
        }
        handEffect = Singleton<PlayViewEffectController>.Instance.AddParticle(tempWindow, effectName);
        if (handEffect != null && liftCellList.Count > 0)
        {
            handEffect.position = liftCellList[0].transform.position;
        }
    }

    /// <summary>
    /// 放回元素，移除特效，关闭引导层
    /// </summary>
    public void HideGuide()
    {
        for (int i = 0; i < liftCellList.Count; i++)
        {
            if (liftCellList[i] != null)
            {
                liftCellList[i].ResetToSource();
            }
        }
        for (int i = 0; i < moveLayerList.Count; i++)
        {
            Object.Destroy(moveLayerList[i]);
        }
        liftCellList.Clear();
        moveLayerList.Clear();
        if (handEffect != null)
        {
            // Recycle pools the hand if the pool created it and destroys it otherwise.
            GameObjectPoolManager.Recycle(handEffect.gameObject);
            handEffect = null;
        }
        MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetGuideUIWindowData());
        IsShowing = false;
    }

    public void ShowHand()
    {
        if (handEffect != null)
        {
            handEffect.gameObject.SetAct(true);
        }
    }

    public void HideHand()
    {
        if (handEffect != null)
        {
            handEffect.gameObject.SetAct(false);
        }
    }
}
