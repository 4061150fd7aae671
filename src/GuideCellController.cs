/*
 * Lets a UI element be lifted out of its place for a tutorial and put back afterwards. It caches
 * its RectTransform and optional Canvas, and on Start it registers itself with GuideController
 * when autoRegiest is set. SetSourceDataBeforeLeave records the parent, sibling index, scale,
 * position and sort order. MoveLayer then reparents the element above the guide canvas until
 * ResetToSource restores the recorded state. The record step must come first, because
 * ResetToSource and SetMoveLayerEqualSourceTransform both use the stored parent.
 */
using UnityEngine;

public class GuideCellController : MonoBehaviour
{
    /// <summary>
    /// 元素的id，在块指引中注册自身和引导数据
    /// </summary>
    public int GuideId;
    /// <summary>
    /// 自动注册开关
    /// </summary>
    public bool autoRegiest;
    /// <summary>
    /// 卡片分类
    /// </summary>
    [HideInInspector]
    public bool IsCard = false;
    /// <summary>
    /// 自身的RectTransform
    /// </summary>
    [HideInInspector]
    public RectTransform SelfRectTransform;
    /// <summary>
    /// 源对象的父亲
    /// </summary>
    private RectTransform sourceParent = null;
    /// <summary>
    /// 源对象的同级序号
    /// </summary>
    private int sourecSiblingIndex = 0;
    /// <summary>
    /// 原始画布的序号
    /// </summary>
    private int  SourceCanvasLayer = 0;
    /// <summary>
    /// 原始的缩放
    /// </summary>
    private Vector3 sourceScale = Vector3.one;
    /// <summary>
    /// 原始的位置
    /// </summary>
    private Vector3 sourcePosition = Vector3.zero;
    /// <summary>
    /// 自己身上的画布
    /// </summary>
    private Canvas selfCanvas = null;

    private void Start()
    {
        SetRectTransform();
        if (autoRegiest)
        {
            Singleton<GuideController>.Instance.RegisterInGuideArray(this);
        }
    }
    private void Update()
    {

    }
    /// <summary>
    /// 设置源数据
    /// </summary>
    public void SetSourceDataBeforeLeave()
    {
        //记录原始父对象
        SetRectTransform();
        sourceParent = transform.parent as RectTransform;
        //记录原始序列
        sourecSiblingIndex = transform.GetSiblingIndex();
        //记录原始缩放
        sourceScale = transform.localScale;
        //记录原始位置
        sourcePosition = transform.localPosition;
        if (selfCanvas != null)
        {
            SourceCanvasLayer = selfCanvas.sortingOrder;
        }
    }
    /// <summary>
    /// 还原到源对象
    /// </summary>
    public void ResetToSource()
    {
        // If nothing was recorded, sourceParent is still null, and SetParent(null) makes the
        // element a scene root.
        transform.SetParent(sourceParent);
        transform.SetSiblingIndex(sourecSiblingIndex);
        // Card elements get back only their parent and sibling order; their scale, position and
        // sort order are left as they are.
        if (!IsCard)
        {
            transform.localScale = sourceScale;
            transform.localPosition = sourcePosition;
            if (selfCanvas != null)
            {
                selfCanvas.sortingOrder = SourceCanvasLayer;
            }
        }
    }
    /// <summary>
    /// 移动层级指定目标对象
    /// </summary>
    /// <param name="target"></param>
    public void MoveLayer(RectTransform target, int guideCanvasLayer)
    {
        transform.SetParent(target);
        if (selfCanvas != null)
        {
            // Sorting one above the guide canvas draws the element over the overlay; for example,
            // a guide layer of 10 gives 11.
            selfCanvas.sortingOrder = guideCanvasLayer+1;
        }
    }
    /// <summary>
    /// 移动层级设置与源对象一致
    /// </summary>
    /// <param name="moveLayer"></param>
    public RectTransform SetMoveLayerEqualSourceTransform(RectTransform moveLayer)
    {
        //瞬间
        moveLayer.SetParent(sourceParent);
        moveLayer.anchoredPosition = Vector2.zero;
        // This reads sourceParent, so calling it before SetSourceDataBeforeLeave throws on the
        // null parent.
        moveLayer.sizeDelta = sourceParent.sizeDelta;
        moveLayer.localScale = Vector3.one;
        return moveLayer;
    }
    /// <summary>
    /// 再次尝试注册，在出现因为未激活而无法注册的情况下
    /// </summary>
    public void TryRegister()
    {
        Singleton<GuideController>.Instance.RegisterInGuideArray(this);
    }
    private void SetRectTransform()
    {
        if (SelfRectTransform == null)
        {
            SelfRectTransform = this.transform as RectTransform;
        }
        // An element without a Canvas keeps selfCanvas null, and every sort-order step is then
        // skipped.
        if (selfCanvas == null)
        {
            selfCanvas = gameObject.GetComponent<Canvas>();
        }
    }
}
