/*
 * Drives the clue pop-up. UIInit and UIDataChanged cast the incoming IUIData to ClueUIShowData,
 * keep it, and redraw the price label, the ad button sprite, the breathing effect and the banner
 * offset through SetUI. Both buttons call back into PlayViewController with a flag that says
 * whether the clue is bought with coins or by watching an ad, then close the window. Both do
 * nothing while the controller reports its lock state.
 */
using DG.Tweening;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Sprite = UnityEngine.Sprite;
public class ClueUI : UIWindowBase
{
    public Text PayCoinNumberLabel;
    public Image RVButtonBg;
    public RectTransform MoveTransform;
    private ClueUIShowData tempUIData;
    private BreathEffect RVbreath = null;
    private void Start()
    {

    }
    private void Update()
    {

    }
    public override void UIInit(IUIData uiData)
    {
        // The BreathEffect is fetched or added before SetUI runs, so the first SetUI call can
        // already switch it on or off. UIDataChanged relies on it having been set here.
        RVbreath = RVButtonBg.GetComponent<BreathEffect>();
        if (RVbreath == null)
        {
            RVbreath = RVButtonBg.gameObject.AddComponent<BreathEffect>();
        }
        tempUIData = (ClueUIShowData)uiData;
        SetUI(tempUIData);
        PlayAnimation();
    }
    public override void UIDataChanged(IUIData uiData)
    {
        tempUIData = (ClueUIShowData)uiData;
        SetUI(tempUIData);
    }
    //关闭界面
    public void CloseTip()
    {
        MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetClueUIWindowData(null));
    }
    //设置界面
    private void SetUI(ClueUIShowData uiData)
    {
        PayCoinNumberLabel.text = uiData.PayGoldNumber.ToString();
        if (uiData.nowCanShowRV)
        {
            RVButtonBg.sprite = Singleton<PlayViewImageController>.Instance.GetImage("CommonTipUI_Little_Button1");
            if (RVbreath != null) RVbreath.enabled = true;
        }
        else
        {
            RVButtonBg.sprite = Singleton<PlayViewImageController>.Instance.GetImage("CommonTipUI_Little_Button2");
            if (RVbreath != null) RVbreath.enabled = false;
        }
        switch (uiData.BannerAdPosType)
        {
            case BannerAdPosType.None:
            case BannerAdPosType.Top:
                MoveTransform.anchoredPosition = Vector2.zero;
                break;
            case BannerAdPosType.Bottom:
                // With the default BannerHeight of 100 and a bottom banner, the content is lifted
                // to (0, 100) so the banner does not cover it. None and Top keep it at the origin.
                MoveTransform.anchoredPosition = new Vector2(0, uiData.BannerHeight);
                break;
            default:
                break;
        }
    }
    public void OnClickPay()
    {
        if (MonoSingleton<PlayViewController>.Instance.GetLockState()) return;
        if (tempUIData != null)
        {
            MonoSingleton<PlayViewController>.Instance.OnClickClueAsync(false);
            CloseTip();
        }
    }
    public void OnClickWatch()
    {
        if (MonoSingleton<PlayViewController>.Instance.GetLockState()) return;
        // Unlike paying, watching also requires nowCanShowRV, so taps on a disabled ad button are
        // ignored.
        if (tempUIData != null && tempUIData.nowCanShowRV)
        {
            MonoSingleton<PlayViewController>.Instance.OnClickClueAsync(true);
            CloseTip();
        }
    }
    /// <summary>
    /// 播放界面动画
    /// </summary>
    private void PlayAnimation()
    {
        // Each time the window is initialised it starts from zero scale and tweens to full size
        // over 0.3 seconds.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f);
    }
}
public class ClueUIShowData : IUIData
{
    /// <summary>
    /// 显示的线索金币
    /// </summary>
    public int PayGoldNumber;
    /// <summary>
    /// 点击观看广告看按钮
    /// </summary>
    public bool nowCanShowRV;
    /// <summary>
    /// Banner显示的位置
    /// </summary>
    public int BannerHeight = 100;
    /// <summary>
    /// Banner显示的位置
    /// </summary>
    public BannerAdPosType BannerAdPosType;
    /// <summary>
    /// 当前金币数量，用来检查是否够，暂时弃用
    /// </summary>
    public int nowCoinNum;
}
