/*
 * Drives the word-puzzle play screen window. UIInit builds the top tips bar and the mini turntable
 * from pooled prefabs. SetUI, also reached through UIDataChanged, then applies a GameMainUIData
 * snapshot: theme text, gold, extra-word box state, clue, hint and super-hint buttons with their
 * prices or owned counts, button positions, banner-ad layout and background. The snapshot is kept
 * in tempGameMainUIData for later use by click handlers and effect callbacks, and button presses
 * are forwarded to the PlayViewController singleton. Update runs an idle timer that replays a hint
 * effect, and PlayUIMoveAnimation slides the UI and cards away.
 */
using System;
using DG.Tweening;
using BrivaRix.UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BrivaRix.HiGame.View.Data;
using System.Collections;
using System.Collections.Generic;
using BrivaRix.HiBase;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    public class GameUI : UIWindowBase
    {
        public Transform CardParent;
        public Transform LineParent;
        public Transform ComboParent;
        public RectTransform HideParent;
        public Transform ExtraBtn;
        public Transform ExtraCollectParent;
        public Transform ExtraBoxIcon;
        public Image HintBtn;
        public RectTransform SuperHintBtn;
        public RectTransform ClueBtn;
        public Transform NormalExtra;
        public Text ThemeLabel;
        public Image ThemeBg;
        public Text ClueLabel;
        public GameObject ClueCoinIcon;
        public Text HintLabel;
        public GameObject HintCoinIcon;
        public Text SuperHintLabel;
        public GameObject SuperHintCoinIcon;

        public Text HintItemNumberLabel;
        public Text SuperHintItemNumberLabel;
        public Text ClueItemNumberLabel;
        public GameObject ClueTitle;

        public RectTransform TopLayer;
        public RectTransform MiddleLayer;
        public RectTransform BottomLayer;
        public RectTransform TopMoveLayer;
        public RectTransform BottomMoveLayer;

        public Image BgImage;

        public Canvas selfCanvas;
        public Canvas BgCanvas;
        public Canvas HideCanvas;
        public AnimationCurve ThemeOpen;
        public AnimationCurve ThemeClose;

        /// <summary>
        /// Durations in seconds of the theme badge's grow and shrink tweens in PlayTheme.
        /// </summary>
        private float openTime = 0.2f;
        private float closeTime = 0.18f;

        /// <summary>
        /// True while the hint button is shown; only then does Update advance nowHintTime.
        /// </summary>
        private bool makeHintAnimLock = false;
        /// <summary>
        /// Seconds without a hint press before SetHintEffect plays; nowHintTime is reset on each
        /// trigger and on each OnClickHint.
        /// </summary>
        private float maxHintTime = 15;
        private float nowHintTime = 0;
        private TopTipsUI topTipsUI;
        private TopTipsUI.TopTipsUIData topTipsUIData;

        public Transform miniTruntableBegin;
        public Transform miniTruntableEnd;
        public float miniTruntableMovetime;
        public AnimationCurve miniTruntableAnimationCurve;
        public Transform turntableParent;
        private TurntableMiniUI turntableMiniUI;
        /// <summary>
        /// Last snapshot passed to SetUI; it is null until the first SetUI, and SetMiniTurntable
        /// relies on that to build the turntable only once.
        /// </summary>
        private GameMainUIData tempGameMainUIData;
        /// <summary>
        /// Full-box particle under ExtraBtn while the extra state is Full, otherwise null;
        /// ShowExtraCollectEffect skips its collect particle when this is set.
        /// </summary>
        private Transform Extra_FullTransform;

        #region 基础方法

        private void Start()
        {
            // Overrides any serialized value with this object's own Canvas, which GetBaseLayer
            // then reads and adjusts.
            selfCanvas = gameObject.GetComponent<Canvas>();
        }

        private void Update()
        {
            if (makeHintAnimLock)
            {
                // Example: with the hint button shown and no presses, nowHintTime passes 15 after
                // about 15 seconds of frames, resets to 0, and the effect replays every 15 seconds
                // or so.
                nowHintTime += Time.deltaTime;
                if (nowHintTime > maxHintTime)
                {
                    nowHintTime = 0;
                    SetHintEffect();
                }
            }
        }

        public override void UIInit(IUIData playUIData)
        {
            // Order matters: SetUI calls topTipsUI methods, so the tips bar must exist first.
            // SetMiniTurntable must also run before SetUI sets tempGameMainUIData, or it skips
            // building the turntable.
            SetTopTipUI();
            SetMiniTurntable();
            SetUI((GameMainUIData)playUIData);
            MonoSingleton<PlayViewController>.Instance.RegistPlayUI(this);

            // Restores full opacity in case SetHintEffect left the button faded.
            HintBtn.color = Color.white;
        }

        private void SetTopTipUI()
        {
            if (topTipsUI == null)
            {
                // If the prefab is not in the pool or no object comes back, topTipsUI stays null.
                if (ResourceManager.PrefabPool.ContainsKey("TopTipsUI"))
                {
                    var obj = GameObjectPoolManager.GetObj(ResourceManager.PrefabPool["TopTipsUI"]);
                    if (obj != null)
                    {
                        topTipsUI = obj.GetComponent<TopTipsUI>();
                        obj.transform.SetParent(TopMoveLayer);
                        obj.transform.SetAsFirstSibling();
                        obj.transform.localPosition = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        RectTransform rt = obj.transform as RectTransform;
                        // Zeroes the horizontal offsets so the bar stretches to the parent's full
                        // width, keeping its vertical offsets.
                        rt.offsetMin = new Vector2(0, rt.offsetMin.y);
                        rt.offsetMax = new Vector2(0, rt.offsetMax.y);
                    }
                }
            }
        }

        private void SetMiniTurntable()
        {
            // Guarded by the snapshot being null, so only a call made before the first SetUI
            // creates a turntable.
            if (tempGameMainUIData == null)
            {
                var data = new TurntableMiniUIData();
                data.StartPoint = miniTruntableBegin;
                data.EndPoint = miniTruntableEnd;
                data.ShowAnimationTime = miniTruntableMovetime;
                data.ShowAnimationCurve = miniTruntableAnimationCurve;
                if (ResourceManager.PrefabPool.ContainsKey("TurntableMiniUI"))
                {
                    var obj = GameObjectPoolManager.GetObj(ResourceManager.PrefabPool["TurntableMiniUI"]);
                    if (obj != null)
                    {
                        turntableMiniUI = obj.GetComponent<TurntableMiniUI>();
                        turntableMiniUI.UIInit(data);
                        turntableMiniUI.SetParent(turntableParent);
                    }
                }
            }
        }

        public TurntableMiniUI GetMiniTurntableCtrl()
        {
            return turntableMiniUI;
        }

        public override void UIDataChanged(IUIData playUIData)
        {
            SetUI((GameMainUIData)playUIData);
        }

        private void SetUI(GameMainUIData playUIData)
        {
            tempGameMainUIData = playUIData;
            SetThemeInfo(playUIData.ThemeInfo, playUIData.ShowClueAnimation);
            // Resets the lines and the two move layers that PlayUIMoveAnimation hides and slides
            // away, so a reused window starts in place.
            LineParent.gameObject.SetAct(true);
            BottomMoveLayer.anchoredPosition = Vector2.zero;
            TopMoveLayer.anchoredPosition = Vector2.zero;

            topTipsUI.InitUI(TopTipsUI.TopTipUIType.LevelUI);
            topTipsUI.SetGoleCount(playUIData.Gold);

            ExtraBtn.gameObject.SetAct(playUIData.ExtraShow);
            // Cleared up front so a hidden extra button or a non-Full state leaves no stale
            // full-effect reference.
            Extra_FullTransform = null;
            if (playUIData.ExtraShow)
            {
                switch (playUIData.ExtraState)
                {
                    case ExtraStateType.None:
                        NormalExtra.gameObject.SetAct(true);
                        Extra_FullTransform = null;
                        // Loops backward so recycling a child does not shift the indices still to
                        // visit. NormalExtra and the children named "Text" and "Collect" are kept,
                        // and anything else under the button is recycled.
                        if (ExtraBtn.transform.childCount > 1)
                        {
                            for (int i = ExtraBtn.transform.childCount - 1; i >= 0; i--)
                            {
                                var child_Extra = ExtraBtn.transform.GetChild(i).gameObject;
                                if (child_Extra != null
                                  && child_Extra != NormalExtra.gameObject
                                   && child_Extra.name != "Text"
                                    && child_Extra.name != "Collect")
                                {
                                    GameObjectPoolManager.Recycle(child_Extra);
                                }
                            }
                        }
                        break;
                    case ExtraStateType.Full:
                        // Full state clears any collect effects and hides the box icon. It reuses
                        // an existing full particle found by name and adds one only when none is
                        // found, so repeated SetUI calls do not stack particles.
                        for (int i = ExtraCollectParent.childCount - 1; i >= 0; i--)
                        {
                            var child_Extra = ExtraCollectParent.GetChild(i).gameObject;
                            if (child_Extra != null)
                            {
                                GameObjectPoolManager.Recycle(child_Extra);
                            }
                        }
                        ExtraBoxIcon.gameObject.SetAct(false);
                        Extra_FullTransform = ExtraBtn.transform.Find("PlayUI_Extra_Full_01");
                        if (Extra_FullTransform == null)
                        {
                            Extra_FullTransform = Singleton<PlayViewEffectController>.Instance.AddParticle(ExtraBtn.transform, "PlayUI_Extra_Full_01");
                        }
                        break;
                    default:
                        Extra_FullTransform = null;
                        break;
                }

            }

            ClueBtn.gameObject.SetAct(playUIData.ClueShow);
            ClueLabel.text = playUIData.ClueCost.ToString();
            ClueItemNumberLabel.text = playUIData.OwnClueNum.ToString();
            // With owned clue items the count group shows and the title is hidden; with none, both
            // the coin and count groups are hidden and only the title shows.
            if (playUIData.OwnClueNum > 0)
            {
                ClueCoinIcon.transform.parent.gameObject.SetAct(false);
                ClueItemNumberLabel.transform.parent.gameObject.SetAct(true);
                ClueTitle.SetAct(false);
            }
            else
            {
                ClueCoinIcon.transform.parent.gameObject.SetAct(false);
                ClueItemNumberLabel.transform.parent.gameObject.SetAct(false);
                ClueTitle.SetAct(true);
            }

            HintBtn.gameObject.SetAct(playUIData.HintShow);
            HintLabel.text = playUIData.HintCost.ToString();
            HintItemNumberLabel.text = playUIData.OwnHintNum.ToString();
            // The hint idle timer runs only while the hint button is visible.
            makeHintAnimLock = playUIData.HintShow;
            // Owned hint items show the count group; otherwise the coin price group shows. The
            // super hint below follows the same rule.
            if (playUIData.OwnHintNum > 0)
            {
                HintCoinIcon.transform.parent.gameObject.SetAct(false);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                HintCoinIcon.transform.parent.gameObject.SetAct(true);
                HintItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }

            SuperHintBtn.gameObject.SetAct(playUIData.SuperHintShow);
            SuperHintLabel.text = playUIData.SuperHintCost.ToString();
            SuperHintItemNumberLabel.text = playUIData.OwnSuperHintNum.ToString();
            if (playUIData.OwnSuperHintNum > 0)
            {
                SuperHintCoinIcon.transform.parent.gameObject.SetAct(false);
                SuperHintItemNumberLabel.transform.parent.gameObject.SetAct(true);
            }
            else
            {
                SuperHintCoinIcon.transform.parent.gameObject.SetAct(true);
                SuperHintItemNumberLabel.transform.parent.gameObject.SetAct(false);
            }

            // Layout, ad offsets and background come last; SetBackground calls GetBaseLayer, which
            // fixes the canvas sorting orders.
            SetBottonBtnPos(playUIData);
            SetLayoutForAd(playUIData.BannerAdPosType, playUIData.BannerHeight
                    , playUIData.TopSafeArea);
            SetBackground(playUIData.LevelId, playUIData.BgResourcesId);
        }

        public void ShowExtraCollectEffect(Action callback)
        {
            // Clears any previous collect effects first, looping backward so recycling keeps
            // pending indices valid.
            for (int i = ExtraCollectParent.childCount - 1; i >= 0; i--)
            {
                var child_Extra = ExtraCollectParent.GetChild(i).gameObject;
                if (child_Extra != null)
                {
                    GameObjectPoolManager.Recycle(child_Extra);
                }
            }
            ExtraBoxIcon.gameObject.SetAct(false);
            // The callback fires after 1.2 seconds, and only when its Target is not null.
            MonoSingleton<TimeUpdateMgr>.Instance
                    .AddWaitSecondToPlay(1.2f, () =>
                    {
                        if (callback != null && callback.Target != null)
                        {
                            callback();
                        }
                    });

            // With a full-box particle present the collect particle is skipped. When it is added,
            // its completion reshows the box icon unless the latest snapshot is in Full state.
            if (Extra_FullTransform == null || Extra_FullTransform.gameObject == null)
            {
                Singleton<PlayViewEffectController>.Instance.AddParticle(ExtraCollectParent, "PlayUI_Extra_Collect_01", 2f, () =>
                {
                    if (tempGameMainUIData != null)
                    {
                        if (tempGameMainUIData.ExtraState != ExtraStateType.Full)
                        {
                            ExtraBoxIcon.gameObject.SetAct(true);
                        }
                    }
                });
            }
        }

        private void SetBottonBtnPos(GameMainUIData playUIData)
        {
            // Visible buttons are packed from x = 244 leftward in steps of 168, in the order super
            // hint, hint, clue. Example: all three shown gives 244, 76 and -92; with super hint
            // hidden, hint takes 244 and clue 76. Hidden buttons keep their old position.
            int offset = 0;
            if (playUIData.SuperHintShow)
            {
                SuperHintBtn.anchoredPosition = new Vector2(244 - 168 * offset, SuperHintBtn.anchoredPosition.y);
                offset += 1;
            }
            if (playUIData.HintShow)
            {
                HintBtn.rectTransform.anchoredPosition = new Vector2(244 - 168 * offset, HintBtn.rectTransform.anchoredPosition.y);
                offset += 1;
            }

            if (playUIData.ClueShow)
            {
                ClueBtn.anchoredPosition = new Vector2(244 - 168 * offset, ClueBtn.anchoredPosition.y);
            }

        }

        //设置关卡背景图片
        private void SetBackground(int levelId, string BgResourcesId)
        {
            // Skips all work when the key is unknown, the sprite is null, or a sprite with the
            // same name is already shown, so background particles are not rebuilt on every SetUI.
            if (Singleton<PlayViewImageController>.Instance.ContainsKey(BgResourcesId))
            {
                Sprite tempS = Singleton<PlayViewImageController>.Instance.GetImage(BgResourcesId);
                if (tempS != null)
                {
                    if (BgImage.sprite != null && BgImage.sprite.name == tempS.name)
                    {
                        return;
                    }
                    BgImage.sprite = tempS;
                    // Recycles old background particles before adding new ones for the resource id
                    // at targetLayer - 3, the same order GetBaseLayer gives BgCanvas.
                    for (int i = BgImage.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObjectPoolManager.Recycle(BgImage.transform.GetChild(i).gameObject);
                    }
                    int targetLayer = GetBaseLayer();
                    Singleton<PlayViewEffectController>.Instance.AddBgParticleAndTargetLayer(BgImage.transform, BgResourcesId, targetLayer - 3);
                }
            }
        }

        #endregion

        #region 线索

        public void SetThemeInfo(string themeInfo, bool unLockAndShowAnim)
        {
            ThemeBg.gameObject.SetAct(true);
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("ThemeLabel", ref ThemeLabel, true, true, true);
            if (unLockAndShowAnim)
            {
                StartCoroutine(PlayTheme(themeInfo));
            }
            else
            {
                ThemeLabel.text = themeInfo;
                SetThemeFont();
            }
            // Width is taken from the label as it stands. When the reveal animation runs, this
            // sizes the badge before the letters are filled in, and PlayTheme resizes it again at
            // the end.
            ThemeBg.rectTransform.sizeDelta = new Vector2(ThemeLabel.preferredWidth + 60, ThemeBg.rectTransform.sizeDelta.y);
        }

        private void SetThemeFont()
        {
            // Uses the finished font when the controller reports the theme state as true,
            // otherwise the normal font.
            if (MonoSingleton<PlayViewController>.Instance.GetThemeState())
            {
                ThemeLabel.font = Singleton<PlayViewTextController>.Instance.GetTextFont("PlayUI_Zone_ThemeFinishFont");
            }
            else
            {
                ThemeLabel.font = Singleton<PlayViewTextController>.Instance.GetTextFont("PlayUI_Zone_ThemeNormalFont");
            }
        }

        public void LockMenu(bool state)
        {
            topTipsUI.ShiledButtonClick(state);
        }

        private IEnumerator PlayTheme(string info)
        {
            ThemeBg.rectTransform.localScale = Vector3.one;
            // Grows the badge to 1.5 times its size over openTime along the ThemeOpen curve, then
            // waits that long before revealing letters.
            Tween tempTween = ThemeBg.rectTransform.DOScale(Vector3.one * 1.5f, openTime).SetEase(ThemeOpen);
            yield return Yielders.GetWaitForSeconds(openTime);
            // Reveals one underscore every 0.1 seconds with a clue sound; a label with no
            // underscores goes straight to the finish. Example: "C__" takes two steps.
            while (ThemeLabel.text.Contains("_"))
            {
                Singleton<PlayViewAudioController>.Instance.PlayClueAudio();
                ThemeLabel.text = HideTheme(ThemeLabel.text, info);
                yield return Yielders.GetWaitForSeconds(0.1f);
            }
            yield return Yielders.GetWaitForSeconds(0.2f);
            Singleton<PlayViewAudioController>.Instance.PlayClueFinishAudio();
            // Kills the grow tween and shrinks the badge back to scale 1 over closeTime. The
            // particle, font and width updates run only once that shrink completes.
            tempTween.Kill(false);
            tempTween = ThemeBg.rectTransform.DOScale(Vector3.one, closeTime).SetEase(ThemeClose).OnComplete(delegate
            {
                Singleton<PlayViewEffectController>.Instance.AddParticle(ThemeBg.transform,"PlayEffect_Theme_01",2f);
                SetThemeFont();
                ThemeBg.rectTransform.sizeDelta = new Vector2(ThemeLabel.preferredWidth + 60, ThemeBg.rectTransform.sizeDelta.y);
            });
        }

        private string HideTheme(string oldString, string themeInfo)
        {
            // Replaces the first underscore with the character at the same index of themeInfo, so
            // both strings must be the same length and oldString must contain an underscore.
            // Example: "C_T" with "CAT" gives index 1, then "C" + 'A' + "T" = "CAT"; "CA_" takes
            // the last-index branch and also gives "CAT".
            int index = oldString.IndexOf('_');
            if (index == oldString.Length - 1)
            {
                oldString = oldString.Substring(0, index) + themeInfo[index];
            }
            else
            {
                oldString = oldString.Substring(0, index) + themeInfo[index] + oldString.Substring(index + 1, themeInfo.Length - index - 1);
            }
            return oldString;
        }

        #endregion

        #region 广告UI管理

        /// <summary>
        /// Banner position the current layout was built for; ShowBanner re-lays out only when this
        /// changes.
        /// </summary>
        private BannerAdPosType NowAdType;

        //根据banner类型设置布局参数
        private void SetLayoutForAd(BannerAdPosType adType, int height, int TopSafeArea)
        {
            NowAdType = adType;
            var _scale = GetScale();
            // GetScale returns 1, so the middle and hide layers and the guide controller are kept
            // at unit scale.
            MiddleLayer.localScale = new Vector3(_scale, _scale, 1);
            HideParent.localScale = new Vector3(_scale, _scale, 1);
            Singleton<GuideController>.Instance.SetScale(_scale);
            // addHeight stays 0 here, so it adds nothing to any offset below.
            int addHeight = 0;

            switch (adType)
            {
                // With no banner or a bottom banner, the safe-area pixels are converted to
                // reference units by screenAdaptValue; the Top case uses them as given. Example:
                // Screen.height 2668 and 88 px give 44, so the theme badge sits at y -217 and the
                // middle layer at -22.
                case BannerAdPosType.None:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, addHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-TopSafeArea + addHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (-TopSafeArea + addHeight) * 0.5f);
                    break;
                // A top banner pushes the top layer down by its height and halves the combined
                // offset to centre the middle layer. Example: height 100 and safe area 44 give top
                // -100 and middle -72.
                case BannerAdPosType.Top:
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = new Vector2(0, -height);
                    BottomLayer.anchoredPosition = new Vector2(0, addHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (-height - TopSafeArea + addHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (-height - TopSafeArea + addHeight) * 0.5f);
                    break;
                // A bottom banner lifts the bottom layer by its height. Example: height 100 and
                // safe area 44 give bottom 100 and middle 28.
                case BannerAdPosType.Bottom:
                    TopSafeArea = Mathf.RoundToInt(screenAdaptValue * TopSafeArea);
                    ThemeBg.rectTransform.anchoredPosition = new Vector2(0, -173 - TopSafeArea);
                    TopLayer.anchoredPosition = Vector2.zero;
                    BottomLayer.anchoredPosition = new Vector2(0, height + addHeight);
                    MiddleLayer.anchoredPosition = new Vector2(0, (height - TopSafeArea + addHeight) * 0.5f);
                    HideParent.anchoredPosition = new Vector2(0, (height - TopSafeArea + addHeight) * 0.5f);
                    break;
                default:
                    break;
            }
        }

        //面板需要显示banner的时候调用
        public override void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            // Falls back to no banner when the controller reports OwnAD false or the banner type
            // is not recognised. The safe-area value passed on is the pixel gap above
            // Screen.safeArea.
            BannerAdPosType type = BannerAdPosType.None;
            if (MonoSingleton<PlayViewController>.Instance.OwnAD())
            {
                switch (bannerType)
                {
                    case BannerType.Bottom:
                        type = BannerAdPosType.Bottom;
                        break;
                    case BannerType.Top:
                        type = BannerAdPosType.Top;
                        break;
                    default:
                        break;
                }
            }
            if (type != NowAdType)
            {
                SetLayoutForAd(type, (int)bannerHeight, (int)(Screen.height - Screen.safeArea.yMax));
            }
        }

        /// <summary>
        /// Ratio of a 1334-unit reference height to the screen height, computed once when the
        /// component is created.
        /// </summary>
        private float screenAdaptValue = 1334f / Screen.height;
        private float GetScale()
        {
            return 1;
        }
        #endregion

        #region 提示动效

        private void SetHintEffect()
        {
            // Fades the button to alpha 1/255 while the hint particle plays; the particle's
            // completion callback restores full white.
            HintBtn.color = new Color(1, 1, 1, 1f / 255);
            Singleton<PlayViewEffectController>.Instance.AddParticle(HintBtn.transform, "PlayUI_HintTips_01", 3f, () =>
             {
                 HintBtn.color = Color.white;
             });
        }

        #endregion

        #region 过关离开

        public void PlayUIMoveAnimation(Action callback, List<CardItemController> allCard)
        {
            //隐藏背景线
            ThemeBg.gameObject.SetAct(false);
            LineParent.gameObject.SetAct(false);
            //PlayUI相关移动
            BottomMoveLayer.DOLocalMoveY(-1000, 1);
            TopMoveLayer.DOLocalMoveY(1000, 1);
            // Sorts cards by ascending word id so they drop in id order.
            allCard.Sort((CardItemController x, CardItemController y) =>
             {
                 if (x.tempWordData.Id > y.tempWordData.Id)
                 {
                     return 1;
                 }
                 else
                 {
                     return -1;
                 }
             });
            Tween tempSequence = null;
            // Each card drops 2000 units over one second, delayed 0.08 seconds per position. The
            // completion callback is attached to the last tween created, which has the longest
            // delay. Example: with 10 cards the last starts at 0.72 s and the callback fires near
            // 1.72 s.
            for (int i = 0, count = allCard.Count; i < count; i++)
            {
                var card = allCard[i];
                if (card != null)
                {
                    tempSequence = card.transform.DOLocalMoveY(-2000, 1).SetDelay(i * 0.08f);
                }
            }

            // The callback runs only when its Target is not null.
            tempSequence.OnComplete(delegate
             {
                 if (callback != null && callback.Target != null)
                 {
                     callback();
                 }
             });
        }

        #endregion

        #region 获取关卡UI具体值

        public Transform GetCardParent()
        {
            return CardParent;
        }

        public Transform GetLineParent()
        {
            return LineParent;
        }

        public Transform GetHideParent()
        {
            return HideParent;
        }

        public Transform GetComboParent()
        {
            return ComboParent;
        }
        #endregion

        #region 层级相关

        public Transform GetExtraParent()
        {
            return ExtraBtn;
        }

        public int GetBaseLayer()
        {
            // Keeps the window canvas at sorting order 5 or above, with the background canvas 3
            // below and the hide canvas 10 above. Example: order 2 becomes 5, with background 2
            // and hide 15.
            if (selfCanvas.sortingOrder < 5)
            {
                selfCanvas.sortingOrder = 5;
            }
            int t = selfCanvas.sortingOrder;
            BgCanvas.sortingOrder = t - 3;
            HideCanvas.sortingOrder = t + 10;
            return t;
        }

        #endregion

        #region topTipsUI

        public TopTipsUI GetTopTipsUI()
        {
            return topTipsUI;
        }

        #endregion

        #region 点击响应

        public void OnClickClue()
        {
            // Does nothing when the controller reports OwnClue true. Otherwise it spends an owned
            // clue item if the last snapshot counts any, or else opens the clue UI, so SetUI must
            // have run first.
            if (!MonoSingleton<PlayViewController>.Instance.OwnClue())
            {
                if (tempGameMainUIData.OwnClueNum > 0)
                {
                    MonoSingleton<PlayViewController>.Instance.OnClickClueAsync(false);
                }
                else
                {
                    MonoSingleton<PlayViewController>.Instance.ShowClueUI();
                }
            }
        }

        public void OnClickHint()
        {
            // Restarts the idle countdown so the hint effect does not play right after a press.
            nowHintTime = 0;
            MonoSingleton<PlayViewController>.Instance.OnClickHint();
        }

        public void OnClickSuperHint()
        {
            MonoSingleton<PlayViewController>.Instance.OnClickSuper();
        }

        public void OnClickExtra()
        {
            MonoSingleton<PlayViewController>.Instance.ShowExtraUI();
        }
        #endregion
    }
}
