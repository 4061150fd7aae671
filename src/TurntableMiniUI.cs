using BrivaRix.HiGame.View.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 迷你幸运转盘的入口：从起点滑入到终点
/// </summary>
public class TurntableMiniUI : MonoBehaviour
{
    public Button WheelBtn;
    private TurntableMiniUIData tempData;
    private Tween showTween;

    /// <summary>
    /// Keeps the data and slides in.
    /// </summary>
    public void UIInit(TurntableMiniUIData data)
    {
        tempData = data;
        PlayShow();
    }

    /// <summary>
    /// Keeps the world position, so a running slide goes on.
    /// </summary>
    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
        transform.localScale = Vector3.one;
    }

    public void ReActivation()
    {
        gameObject.SetAct(true);
        PlayShow();
    }

    public void Hide()
    {
        gameObject.SetAct(false);
    }

    public void SetCanTouchState(bool state)
    {
        WheelBtn.interactable = state;
    }

    /// <summary>
    /// From StartPoint to EndPoint (world positions) over ShowAnimationTime, eased by the curve.
    /// </summary>
    private void PlayShow()
    {
        if (showTween != null)
        {
            showTween.Kill();
        }
        transform.position = tempData.StartPoint.position;
        showTween = transform.DOMove(tempData.EndPoint.position, tempData.ShowAnimationTime).SetEase(tempData.ShowAnimationCurve);
    }
}
