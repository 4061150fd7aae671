/*
 * Drives the extra-reward pop-up. It shows collection progress as a fill bar and a "current/full"
 * label, the coin reward, and a collect button whose sprite and breathing effect follow
 * OpenCollectButton. The same SetUI path serves the first display and every data update.
 * Collecting tells PlayViewController to grant the reward, flies five coins toward the top bar's
 * gold icon, and closes the window.
 */
using DG.Tweening;
using BrivaRix.CallaVik.View.Data;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.UI;
public class ExtraUI : UIWindowBase
{

    public Image ProgressImage;
    public Text AddGoldNumberLabel;
    public Image CollectButton;
    public Text ProgressLabel;
    public RectTransform MoveTransform;
    public RectTransform CoinTransform;
    public Transform CoinFlyParent;
    private ExtraUIData tempUIData;
    private BreathEffect Extrabreath = null;
    private void Start()
    {

    }
    private void Update()
    {

    }
    public override void UIInit(IUIData uiData)
    {
        // Fetched or added before SetUI, so the first draw can already toggle the effect.
        Extrabreath = CollectButton.GetComponent<BreathEffect>();
        if (Extrabreath == null)
        {
            Extrabreath = CollectButton.gameObject.AddComponent<BreathEffect>();
        }
        tempUIData = (ExtraUIData)uiData;
        SetUI(tempUIData);
        PlayAnimation();
    }
    public override void UIDataChanged(IUIData uiData)
    {
        tempUIData = (ExtraUIData)uiData;
        SetUI(tempUIData);
    }
    /// <summary>
    /// 设置界面
    /// </summary>
    /// <param name="uiData"></param>
    private void SetUI(ExtraUIData uiData)
    {
        // The clamp writes back into the passed data object, so its holder sees the capped value
        // too. For example, 120 of 100 becomes 100, giving a fill of 1.0 and the label "100/100".
        // With the defaults of 10 and 100 the fill is 0.1.
        if (uiData.NowCollectNumber > uiData.FullNumber)
        {
            uiData.NowCollectNumber = uiData.FullNumber;
        }
        // A FullNumber of zero makes this float division non-finite; 0/0 gives NaN.
        ProgressImage.fillAmount = (float)uiData.NowCollectNumber / (float)uiData.FullNumber;
        ProgressLabel.text = string.Format("{0}/{1}", uiData.NowCollectNumber, uiData.FullNumber);
        AddGoldNumberLabel.text = "+" + uiData.AddGoldNumber.ToString();
        if (uiData.OpenCollectButton)
        {
            CollectButton.sprite = Singleton<PlayViewImageController>.Instance.GetImage("CommonTipUI_Little_Button0");
            if (Extrabreath != null) Extrabreath.enabled = true;
        }
        else
        {
            CollectButton.sprite = Singleton<PlayViewImageController>.Instance.GetImage("CommonTipUI_Little_Button2");
            if (Extrabreath != null) Extrabreath.enabled = false;
        }

        switch (uiData.BannerAdPosType)
        {
            case BannerAdPosType.None:
            case BannerAdPosType.Top:
                MoveTransform.anchoredPosition = Vector2.zero;
                break;
            case BannerAdPosType.Bottom:
                // The panel is lifted by BannerHeight only when the banner sits at the bottom.
                MoveTransform.anchoredPosition = new Vector2(0, uiData.BannerHeight);
                break;
            default:
                break;
        }
    }
    //关闭界面
    public void CloseTip()
    {
        MonoSingleton<HiUIManager>.Instance.Close(PlayViewManager.GetExtraUIWindowData(null));
    }
    //点击收集
    public void OnClickCollect()
    {
        // Ignored while the controller is locked. The OpenCollectButton check means a disabled
        // button does nothing.
        if (MonoSingleton<PlayViewController>.Instance.GetLockState()) return;
        if (tempUIData != null && tempUIData.OpenCollectButton)
        {
            MonoSingleton<PlayViewController>.Instance.CollectExtra();
            MonoSingleton<FlyCoinController>.Instance.FlyCoin(CoinFlyParent, MonoSingleton<PlayViewController>.Instance.GetTopTipsUI().GoldTransform, 5, null);
            // The flag is cleared before closing, so a second tap that arrives while the window
            // still exists cannot collect again.
            tempUIData.OpenCollectButton = false;
            CloseTip();
        }
    }
    /// <summary>
    /// Maps a coin count to a capped value: counts up to 10 pass through, 11 to 15 give 11, and
    /// anything larger gives 12. For example, 7 gives 7, 14 gives 11 and 40 gives 12. Zero and
    /// negative counts pass through unchanged.
    /// </summary>
    private int GetGoldNum(int coinNum)
    {
        //处理奖励数字的
        if (coinNum <= 10)
        {
            return coinNum;
        }
        else if (coinNum <= 15)
        {
            return 11;
        }
        else
        {
            return 12;
        }
    }
    /// <summary>
    /// 播放界面动画
    /// </summary>
    private void PlayAnimation()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f);
    }
}
public class ExtraUIData : IUIData
{
    /// <summary>
    /// 当前进度
    /// </summary>
    public int NowCollectNumber = 10;
    /// <summary>
    /// 全部进度
    /// </summary>
    public int FullNumber = 100;
    /// <summary>
    /// 额外奖励添加的数量
    /// </summary>
    public int AddGoldNumber;
    /// <summary>
    /// 是否显示收集按钮
    /// </summary>
    public bool OpenCollectButton;
    /// <summary>
    /// Banner显示的位置
    /// </summary>
    public int BannerHeight = 100;
    /// <summary>
    /// Banner显示的类型
    /// </summary>
    public BannerAdPosType BannerAdPosType;
}
