/*
 * Drives one card tile of the word-jumble board. Init or InitForHalf must run first: they load the
 * sprite and color lists, build the default look, and cache the RectTransform and callbacks that
 * every other method uses. SetCardState turns the state held in WordCellPlayData into a background
 * sprite, label color and outline, and SetShowInfo applies them. DOTween tweens move the card to
 * the grid spot that GetPosInfo computes. Pointer press, drag, release, enter and exit are passed
 * on to the ViewToCellMessage callbacks. While ResetMove's tween runs, the state is held at
 * ShowCorrect and restored when the tween ends; Recycle kills the tweens and puts back the base
 * state.
 */
using DG.Tweening;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    /// <summary>
    /// 卡片
    /// </summary>
    public class CardItemController : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
    {
        /// <summary>
        /// 卡片显示中
        /// </summary>
        public bool CardShow = false;
        /// <summary>
        /// 卡片文字
        /// </summary>
        public Text infoLabel;
        /// <summary>
        /// 卡片背景
        /// </summary>
        public Image background;
        /// <summary>
        /// 卡片移动层
        /// </summary>
        public Image MoveLayer;
        /// <summary>
        /// 卡片描边
        /// </summary>
        public Image outLineImage;
        /// <summary>
        /// 卡片信息
        /// </summary>
        public WordCellPlayData tempWordData;
        /// <summary>
        /// Label文字颜色
        /// </summary>
        public List<Color> stateLabelColor = new List<Color>();
        /// <summary>
        /// 特效层0
        /// </summary>
        public RectTransform ParticleLayer0;
        /// <summary>
        /// 特效层1
        /// </summary>
        public RectTransform ParticleLayer1;
        /// <summary>
        /// 引导组件
        /// </summary>
        public GuideCellController tempGuideCellController;
        /// <summary>
        /// 卡片多状态图片
        /// </summary>
        private List<Sprite> stateImage = new List<Sprite>();
        /// <summary>
        /// 超级提示图片
        /// </summary>
        private List<Sprite> superHintImage = new List<Sprite>();
        /// <summary>
        /// 卡片描边图片
        /// </summary>
        private List<Sprite> outLineSprite = new List<Sprite>();
        /// <summary>
        /// 卡片数据消息
        /// </summary>
        private ViewToCellMessage tempMessage;
        /// <summary>
        /// 自身RectTransform
        /// </summary>
        private RectTransform selfRectTransform;
        /// <summary>
        /// 卡片基础高度
        /// </summary>
        private float baseHeight = 153;
        /// <summary>
        /// 卡片长高度
        /// </summary>
        private float moveUpLength = 30;
        /// <summary>
        /// 是否可拖动
        /// </summary>
        private bool canDrag = false;
        /// <summary>
        /// 移动距离计数
        /// </summary>
        private float moveLength = 0;
        /// <summary>
        /// 位移动画
        /// </summary>
        private Tween moveTween;
        /// <summary>
        /// 移动前状态
        /// </summary>
        private CardState moveBackState;
        /// <summary>
        /// 缩放动画
        /// </summary>
        private Tween scaleTween;
        /// <summary>
        /// 总列数
        /// </summary>
        private int tempXLength;
        /// <summary>
        /// 总行数
        /// </summary>
        private int lineCount;
        /// <summary>
        /// 当前是否可触发检测
        /// </summary>
        [HideInInspector] public bool nowCanCheckEnter = false;
        /// <summary>
        /// 固定自身UI
        /// </summary>
        private bool selfLock = false;
        /// <summary>
        /// 基础状态显示信息
        /// </summary>
        private StateShowInfo defaultShow;
        /// <summary>
        /// 缩放动画曲线
        /// </summary>
        public AnimationCurve ScaleAnimCurve;
        /// <summary>
        /// 移动方向偏移系数
        /// </summary>
        private Vector2 moveOffsetScale = Vector2.zero;
        /// <summary>
        /// 状态显示
        /// </summary>
        public class StateShowInfo
        {
            /// <summary>
            /// 描边
            /// </summary>
            public bool showOutLine;
            /// <summary>
            /// 背景图片
            /// </summary>
            public Sprite tempBgSprite;
            /// <summary>
            /// Label颜色
            /// </summary>
            public Color tempLabelColor = Color.white;
            /// <summary>
            /// 背景图片颜色
            /// </summary>
            public Color bgColor = Color.white;
            /// <summary>
            /// 状态显示复制
            /// </summary>
            /// <returns></returns>
            public StateShowInfo Copy()
            {
                // Builds a separate instance, so SetCardState can change its copy without altering
                // defaultShow, which Init, SetHalfCard and Recycle reuse as the base look.
                StateShowInfo temp = new StateShowInfo
                {
                    showOutLine = showOutLine,
                    tempLabelColor = tempLabelColor,
                    tempBgSprite = tempBgSprite,
                    bgColor = bgColor
                };
                return temp;
            }
        }

        /// <summary>
        /// 启动时
        /// </summary>
        void Start()
        {
            // These ratios convert screen-pixel drag deltas into units of a 750 by 1334 reference
            // layout. On a screen 1500 pixels wide the x factor is 0.5, so a 40-pixel horizontal
            // drag counts as 20.
            moveOffsetScale = new Vector2(750f / Screen.width, 1334f / Screen.height);
            Singleton<PlayViewTextController>.Instance.SetLabelInfo("PlayUI_CardFont", ref infoLabel, false, true, true);
        }
        /// <summary>
        /// 刷新时
        /// </summary>
        void Update()
        {
        }
        /// <summary>
        /// 初始数据
        /// </summary>
        /// <param name="tempData">卡片数据</param>
        /// <param name="message">传入方法</param>
        public void Init(WordCellPlayData tempData, ViewToCellMessage message, int xLength, int tempLineCount)
        {
            // SetImage below refills the sprite and color lists that defaultShow reads at index 0,
            // so it has to run first. The background scale goes back to one because SetMove
            // shrinks it to 0.3 before a pooled card is recycled.
            CardShow = true;
            //接管Image控制
            SetImage();
            //恢复大小
            background.transform.localScale = Vector3.one;
            //初始化配置
            defaultShow = new StateShowInfo
            {
                showOutLine = false,
                tempLabelColor = stateLabelColor[0],
                tempBgSprite = stateImage[0],
                bgColor = Color.white
            };
            //固定自身UI为否
            selfLock = false;
            //获取自身RectTransform
            selfRectTransform = transform as RectTransform;
            //获取并赋值原始传入方法
            tempMessage = message;
            //记录行数
            lineCount = tempLineCount;
            //设置卡片显示信息
            SetShowInfo(defaultShow);
            // The data is stored only after SetShowInfo and before SetCardState, which reads
            // NowCardState, BaseState and the index fields from it. selfRectTransform is cached
            // above because the Hint case uses it.
            tempWordData = tempData;
            //设置卡片当前显示状态
            SetCardState();
            // Passing true places the card at its cell at once. Refresh then starts ResetMove,
            // which holds the state at ShowCorrect for 0.3 s and calls SetCardState again when the
            // tween finishes. lineCount is set above because GetPosInfo reads it.
            SetUI(tempData, xLength, true);
        }
        /// <summary>
        /// 1/2道具显示卡片
        /// </summary>
        /// <param name="tempData"></param>
        /// <param name="message"></param>
        public void InitForHalf(WordCellPlayData tempData, ViewToCellMessage message, int xLength, int tempLineCount)
        {
            // Shares the opening steps of Init but never calls SetCardState or ResetMove. The card
            // is placed directly with SetPos and finished by SetHalfCard, which locks it against
            // input.
            CardShow = true;
            //接管Image控制
            SetImage();
            //恢复大小
            background.transform.localScale = Vector3.one;
            //初始化配置
            defaultShow = new StateShowInfo
            {
                showOutLine = false,
                tempLabelColor = stateLabelColor[0],
                tempBgSprite = stateImage[0],
                bgColor = Color.white
            };
            //固定自身UI为否
            selfLock = false;
            //获取自身RectTransform
            selfRectTransform = transform as RectTransform;
            //获取并赋值原始传入方法
            tempMessage = message;
            //设置卡片显示信息
            SetShowInfo(defaultShow);
            // tempXLength and lineCount are stored before SetPos because GetPosInfo needs
            // lineCount and later moves reuse tempXLength.
            tempWordData = tempData;
            //计数总列数
            tempXLength = xLength;
            //记录行数
            lineCount = tempLineCount;
            //设置卡片位置为指定位置
            SetPos(tempWordData.Pos, xLength);
            //设置卡片字体。如果没有，使用配置字体
            if (infoLabel.font == null)
            {
                // A font already set on the label is kept; only a missing one is replaced by the
                // configured card font.
                infoLabel.font = Singleton<InitDataController>.Instance.CardFont;
            }
            //设置卡片文本
            infoLabel.text = tempWordData.CellText;
            //卡片名称，使用ID
            gameObject.name = tempWordData.Id.ToString();
            //设置引导组件
            SetGuideItemController();
            //刷新输入监听数据
            ResetInputData();
            //设置1/2道具显示状态
            SetHalfCard(tempWordData.CellText);
        }
        /// <summary>
        /// 设置图片列表
        /// </summary>
        private void SetImage()
        {
            // Clearing first keeps a pooled card from appending a second set on each Init. The
            // order of each list fixes the indexes used elsewhere: stateImage 0 is the default
            // background, 2 the AddUI one and 3 the Lock one.
            stateImage.Clear();
            outLineSprite.Clear();
            superHintImage.Clear();
            stateImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Default_Zone"));
            stateImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Purple"));
            stateImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Correct_Zone"));
            stateImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Lock_Zone"));
            stateImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color"));

            // Index 0 is the outline for the Choose state, and index 1 the outline used for Hint.
            outLineSprite.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Outlline_Select_Zone"));
            outLineSprite.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Outlline_Hint_Zone"));

            // Six entries, picked by SuperHintSortIndex in the Correct case, so that index has to
            // stay between 0 and 5.
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_1"));
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_2"));
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_3"));
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_4"));
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_5"));
            superHintImage.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_Card_Bg_Color_6"));

            // stateLabelColor is a public list, but this call replaces its contents. Index 0 is
            // the default label color, 1 Choose, 2 Hint and 3 Extra, as SetCardState uses them.
            stateLabelColor.Clear();
            stateLabelColor.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_CardNormalColor"));
            stateLabelColor.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_CardChooseColor"));
            stateLabelColor.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_CardHintColor"));
            stateLabelColor.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_CardExtraColor"));
        }
        /// <summary>
        /// 设置UI
        /// </summary>
        /// <param name="tempData">UI数据</param>
        public void SetUI(WordCellPlayData tempData, int xLength, bool nowMove = false)
        {
            // This overload records the column count for later moves; the overload below reuses
            // the stored tempXLength. With nowMove true the card jumps to its cell before Refresh
            // starts the animated move to the same spot.
            tempWordData = tempData;
            tempXLength = xLength;
            if (nowMove)
            {
                SetPos(tempWordData.Pos, xLength);
            }
            Refresh();
        }
        /// <summary>
        /// 设置卡片UI
        /// </summary>
        /// <param name="tempData">卡片数据</param>
        public void SetUI(WordCellPlayData tempData, bool nowMove = false)
        {
            // Keeps the column count from the last call that set it, so Init or the other overload
            // must have run first.
            tempWordData = tempData;
            if (nowMove)
            {
                SetPos(tempWordData.Pos, tempXLength);
            }
            Refresh();
        }
        /// <summary>
        /// 刷新卡片UI
        /// </summary>
        public void Refresh()
        {
            //设置卡片字体。如果没有，使用配置字体
            if (infoLabel.font == null)
            {
                // Refresh reapplies the text, name and guide registration, clears input state, and
                // then animates the card back to its cell; SetCardState restores the visuals when
                // that move ends.
                infoLabel.font = Singleton<InitDataController>.Instance.CardFont;
            }
            //设置卡片文本
            infoLabel.text = tempWordData.CellText;
            //卡片名称，使用ID
            gameObject.name = tempWordData.Id.ToString();
            //设置引导组件
            SetGuideItemController();
            //刷新输入监听数据
            ResetInputData();
            //重置大小
            ResetSize();
            //移动卡片
            ResetMove(true);
        }
        /// <summary>
        /// 刷新到默认状态
        /// </summary>
        public void RefreshToTempState()
        {
            //设置卡片文本
            infoLabel.text = tempWordData.CellText;
            //卡片名称，使用ID
            gameObject.name = tempWordData.Id.ToString();
            //设置引导组件
            SetGuideItemController();
            //重置卡片状态
            tempWordData.NowCardState = tempWordData.BaseState;
            //刷新输入监听数据
            ResetInputData();
            //移动卡片
            ResetMove(true);
        }
        /// <summary>
        /// 刷新到默认状态
        /// </summary>
        public void RefreshToTempState(Action finishCallBack)
        {
            //设置卡片文本
            infoLabel.text = tempWordData.CellText;
            //卡片名称，使用ID
            gameObject.name = tempWordData.Id.ToString();
            //设置引导组件
            SetGuideItemController();
            //重置卡片状态
            tempWordData.NowCardState = tempWordData.BaseState;
            //刷新输入监听数据
            ResetInputData();
            //移动卡片
            ResetMove(finishCallBack, true);
        }
        /// <summary>
        /// 设置卡片位置
        /// </summary>
        /// <param name="pos">坐标</param>
        /// <param name="xLength">横向数量</param>
        private void SetPos(Vector2Int pos, int xLength)
        {
            // Jumps the card without a tween. ResetMove and MakeMoveUp use the same GetPosInfo
            // target but animate to it.
            transform.localPosition = GetPosInfo(pos, xLength);
        }
        /// <summary>
        /// 获取位置信息
        /// </summary>
        /// <param name="pos">坐标</param>
        /// <param name="xLength">横向数量</param>
        /// <returns></returns>
        private Vector3 GetPosInfo(Vector2Int pos, int xLength)
        {
            //offsetY为Y轴偏移，用处是使题干呈现上下居中效果
            float offsetY = 0;
            // Each row fewer than four raises the grid by the same step. Three rows add 33 plus
            // half a cell height, which is exactly half the two-row offset of 66 plus a full cell
            // height. Any other row count keeps an offset of 0.
            switch (lineCount)
            {
                case 2:
                    offsetY = 66 + JumbleConfigMgr.Instance.cellH;
                    break;
                case 3:
                    offsetY = 33 + JumbleConfigMgr.Instance.cellH * 0.5f;
                    break;
                case 4:
                    offsetY = 0;
                    break;
            }
            // pos.y is the column and pos.x the row. For xLength 5, column 0 sits at minus four
            // halfAdd and each column adds onceAdd, so the middle column 2 lands at x 0 when
            // onceAdd is twice halfAdd.
            float posX = -1 * (xLength - 1) * JumbleConfigMgr.Instance.halfAdd + (pos.y) * JumbleConfigMgr.Instance.onceAdd;
            // Rows count upward from a base of -333 plus the row-count offset. One row step is
            // yLen plus cellH.
            float posY = offsetY + pos.x * (JumbleConfigMgr.Instance.yLen + JumbleConfigMgr.Instance.cellH) - 333;
            return new Vector3(posX, posY, 0);
        }
        /// <summary>
        /// 设置选择后UI
        /// </summary>
        public void SetChoose()
        {
            // Plays the choose sound, then redraws the card with the Choose look from
            // SetCardState.
            Singleton<PlayViewAudioController>.Instance.PlayCardChooseAudio();
            tempWordData.NowCardState = CardState.Choose;
            SetCardState();
        }
        /// <summary>
        /// 设置状态UI
        /// </summary>
        private void SetCardState()
        {
            // Each call starts from a fresh copy of the default look, so Normal and Show fall back
            // to it. The final SetShowInfo applies whatever tempShow holds when the switch ends.
            StateShowInfo tempShow = defaultShow.Copy();
            switch (tempWordData.NowCardState)
            {
                case CardState.AddUI:
                    // An index other than -1 staggers a pop among cards changing state together.
                    // Index 3 waits 0.3 s, grows to 1.2 over 0.13 s, switches to the AddUI
                    // background with a white label, then shrinks back over 0.26 s. The current
                    // look stays until then.
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        tempShow = GetNowShowState();
                        scaleTween = gameObject.transform.DOScale(1.2f, 0.13f).SetDelay(0.1f * tempWordData.IndexOfSameStateCardArray).OnComplete(() =>
                        {
                            // Clearing the index means a later SetCardState shows the AddUI look
                            // at once, without another pop.
                            tempWordData.IndexOfSameStateCardArray = -1;
                            tempShow = defaultShow.Copy();
                            tempShow.tempLabelColor = Color.white;
                            tempShow.tempBgSprite = stateImage[2];
                            SetShowInfo(tempShow);
                            scaleTween = transform.DOScale(1f, 0.26f).OnComplete(()=> { });
                        });
                    }
                    else
                    {
                        tempShow.tempLabelColor = Color.white;
                        tempShow.tempBgSprite = stateImage[2];
                    }
                    break;
                case CardState.Lock:
                    tempShow.tempLabelColor = Color.white;
                    tempShow.tempBgSprite = stateImage[3];
                    break;
                case CardState.Choose:
                    // Choose keeps the current background sprite and color and only adds the
                    // select outline. A card whose base state is Correct or Hint also keeps its
                    // current label color.
                    outLineImage.sprite = outLineSprite[0];
                    tempShow.showOutLine = true;
                    if (tempWordData.BaseState == CardState.Correct || tempWordData.BaseState == CardState.Hint)
                    {
                        tempShow.tempLabelColor = infoLabel.color;
                    }
                    else
                    {
                        tempShow.tempLabelColor = stateLabelColor[1];
                    }
                    tempShow.tempBgSprite = background.sprite;
                    tempShow.bgColor = background.color;
                    break;
                case CardState.Normal:
                    break;
                case CardState.Show:
                    break;
                case CardState.Extra:
                    // With a staggered index, the card shows the default look now. The Extra label
                    // color is set on the label directly, only after the pop has scaled back to 1.
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        scaleTween = gameObject.transform.DOScale(1.2f, 0.13f).SetDelay(0.1f * tempWordData.IndexOfSameStateCardArray).OnComplete(() =>
                        {
                            tempWordData.IndexOfSameStateCardArray = -1;
                            scaleTween = transform.DOScale(1f, 0.26f).OnComplete(() =>
                            {
                                tempShow = defaultShow.Copy();
                                tempShow.tempLabelColor = stateLabelColor[3];
                                if (infoLabel.color != tempShow.tempLabelColor)
                                {
                                    infoLabel.color = tempShow.tempLabelColor;
                                }
                            });
                        });
                    }
                    else
                    {
                        tempShow.tempLabelColor = stateLabelColor[3];
                    }
                    break;
                case CardState.Hint:
                    // Hint keeps the current background and draws the hint outline. It uses a
                    // white label when the previous state was Correct, and moves the card to the
                    // end of its siblings so it draws over them.
                    outLineImage.sprite = outLineSprite[1];
                    tempShow.showOutLine = true;
                    tempShow.tempBgSprite = background.sprite;
                    tempShow.bgColor = background.color;
                    if (tempWordData.LastCardState == CardState.Correct)
                    {
                        tempShow.tempLabelColor = Color.white;
                    }
                    else
                    {
                        tempShow.tempLabelColor = stateLabelColor[2];
                    }
                    selfRectTransform.SetAsLastSibling();
                    break;
                case CardState.Correct:
                    // Correct first keeps the current look with the outline hidden, and the final
                    // SetShowInfo applies it; the super-hint background comes later. The delay is
                    // 0.6 s per index step, so index 2 waits 1.2 s; index -1 means no delay.
                    tempShow = GetNowShowState();
                    tempShow.showOutLine = false;
                    float tempAnimWaitTime = 0;
                    if (tempWordData.IndexOfSameStateCardArray != -1)
                    {
                        tempAnimWaitTime = 0.6f * tempWordData.IndexOfSameStateCardArray;
                    }
                    // Only with TempExtraState Invalid is the change deferred through
                    // TimeUpdateMgr, adding sound, a particle and a quick pop to 1.2 if the index
                    // is still set. Otherwise the index is cleared and the super-hint background
                    // is applied at once.
                    if (tempWordData.TempExtraState == ExtraState.Invalid)
                    {
                        MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(tempAnimWaitTime, () =>
                        {
                            if (tempWordData.IndexOfSameStateCardArray != -1)
                            {
                                Singleton<PlayViewAudioController>.Instance.PlaySuperHintAudio();
                                Singleton<PlayViewEffectController>.Instance.AddParticle(ParticleLayer1, "PlayUI_SuperHint_Particle_01", 1f, null);
                                scaleTween = transform.DOScale(1.2f, 0.1f).OnComplete(() =>
                                {
                                    tempWordData.IndexOfSameStateCardArray = -1;
                                    scaleTween = transform.DOScale(1f, 0.1f);
                                });
                            }
                            tempShow = defaultShow.Copy();
                            tempShow.tempLabelColor = Color.white;
                            tempShow.bgColor = Color.white;
                            tempShow.tempBgSprite = superHintImage[tempWordData.SuperHintSortIndex];
                            SetShowInfo(tempShow);
                        });
                    }
                    else
                    {
                        tempWordData.IndexOfSameStateCardArray = -1;
                        tempShow = defaultShow.Copy();
                        tempShow.tempLabelColor = Color.white;
                        tempShow.bgColor = Color.white;
                        tempShow.tempBgSprite = superHintImage[tempWordData.SuperHintSortIndex];
                        SetShowInfo(tempShow);
                    }
                    break;
                case CardState.ShowError:
                    // ShowError and ShowCorrect keep whatever the card currently shows.
                    tempShow = GetNowShowState();
                    break;
                case CardState.ShowCorrect:
                    tempShow = GetNowShowState();
                    break;
            }
            SetShowInfo(tempShow);
        }
        /// <summary>
        /// 获取当前状态显示信息
        /// </summary>
        /// <returns></returns>
        private StateShowInfo GetNowShowState()
        {
            // Snapshots what is on screen now, including whether the outline object is active, so
            // a state can keep the present look instead of the default.
            StateShowInfo tempShow = new StateShowInfo
            {
                tempLabelColor = infoLabel.color,
                tempBgSprite = background.sprite,
                bgColor = background.color,
                showOutLine = outLineImage.gameObject.activeSelf
            };
            return tempShow;
        }
        /// <summary>
        /// 设置显示信息
        /// 有判断，有改变才会设置属性
        /// </summary>
        /// <param name="show">状态显示信息</param>
        private void SetShowInfo(StateShowInfo show)
        {
            // The background sprite counts as unchanged when the names match, so two sprites that
            // share a name are treated as equal. A null current sprite is always replaced.
            outLineImage.gameObject.SetAct(show.showOutLine);
            if (infoLabel.color != show.tempLabelColor)
            {
                infoLabel.color = show.tempLabelColor;
            }
            if (background.sprite == null)
            {
                background.sprite = show.tempBgSprite;
            }
            else if (background.sprite.name != show.tempBgSprite.name)
            {
                background.sprite = show.tempBgSprite;
            }
            if (background.color != show.bgColor)
            {
                background.color = show.bgColor;
            }
        }
        /// <summary>
        /// 上浮
        /// </summary>
        public void MakeMoveUp()
        {
            // Lifts the card 30 units above its cell over 0.3 s and makes it 60 taller, from 153
            // to 213. It goes to sibling index 0 when the parent holds two children and to index 1
            // otherwise, which places it behind most siblings.
            Vector3 tempPosInfo = GetPosInfo(tempWordData.Pos, tempXLength);
            float tempTargetY = tempPosInfo.y;
            selfRectTransform.sizeDelta = new Vector2(selfRectTransform.sizeDelta.x, baseHeight + moveUpLength * 2);
            if (transform.parent.childCount == 2)
            {
                transform.SetSiblingIndex(0);
            }
            else
            {
                transform.SetSiblingIndex(1);
            }
            // Any running move is stopped before the new tween starts, so the two never drive the
            // position together.
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            // A return move cut short puts back the state it saved.
            if (tempWordData.NowCardState == CardState.ShowCorrect)
            {
                tempWordData.NowCardState = moveBackState;
            }
            moveTween = transform.DOLocalMoveY(tempTargetY + moveUpLength, 0.3f);
        }
        /// <summary>
        /// 移动卡片至目标
        /// </summary>
        public void ResetMove(bool setState = true)
        {
            // Same as the overload below, with no callback.
            ResetMove(null, setState);
        }

        /// <summary>
        /// 移动卡片至目标
        /// </summary>
        public void ResetMove(Action finishCallBack, bool setState = true)
        {
            // The height returns to 153 at once, while the position animates over 0.3 s to the
            // cell that GetPosInfo gives.
            ResetSize();
            Vector3 tempPosInfo = GetPosInfo(tempWordData.Pos, tempXLength);
            float targetPosX = tempPosInfo.x;
            float targetPosY = tempPosInfo.y;
            if (moveTween != null)
            {
                moveTween.Kill();
            }

            // A return move cut short still holds ShowCorrect; the state it saved is the real one.
            CardState tempState = tempWordData.NowCardState == CardState.ShowCorrect ? moveBackState : tempWordData.NowCardState;
            moveBackState = tempState;
            // While the move tween runs the state is held at ShowCorrect, so OnPointerDown ignores
            // the card and ResetInputData keeps its outline; the saved state is put back when the
            // tween completes, or by the next move that kills it.
            tempWordData.NowCardState = CardState.ShowCorrect;
            // Only the position is tweened, and z is kept. With setState false the real state
            // still comes back on completion, but the look is not redrawn and finishCallBack does
            // not run.
            moveTween = transform.DOLocalMove(new Vector3(targetPosX, targetPosY, transform.localPosition.z), 0.3f).OnComplete(() =>
            {
                tempWordData.NowCardState = tempState;
                if (setState)
                {
                    SetCardState();
                    // The callback runs only when its Target is not null, so a delegate to a
                    // static method is skipped.
                    if (finishCallBack != null && finishCallBack.Target != null)
                    {
                        finishCallBack();
                    }
                }
            });
            // Runs right after the tween starts, while the state reads ShowCorrect, so the outline
            // is left as it is during the move.
            ResetInputData();
        }
        /// <summary>
        /// 重置尺寸
        /// </summary>
        private void ResetSize()
        {
            // Only the height changes; the width keeps its current value.
            selfRectTransform.sizeDelta = new Vector2(selfRectTransform.sizeDelta.x, baseHeight);
        }
        /// <summary>
        /// 指针进入响应方法
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Extra cards and cards with TouchEnable off are ignored. Otherwise the enter is
            // passed on only while CheckEnterLock reports true; OnDrag calls OpenEnterLock when it
            // reports false.
            if (tempWordData.TouchEnable && tempWordData.NowCardState != CardState.Extra)
            {
                if (tempMessage.CheckEnterLock != null && tempMessage.CheckEnterLock.Target != null && tempMessage.CheckEnterLock() == true)
                {
                    if (tempMessage.EnterCallback != null && tempMessage.EnterCallback.Target != null)
                    {
                        tempMessage.EnterCallback(tempWordData.Id, eventData.pointerId);
                    }
                }
            }
        }
        /// <summary>
        /// 指针离开响应方法
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            // A locked half-view card never reports an exit.
            if (selfLock)
            {
                return;
            }

            // The card restores its outline and base state before ExitCallback runs, so the
            // receiver sees it already reset. A Hint base keeps the hint outline sprite.
            if (tempMessage.CheckEnterLock != null && tempMessage.CheckEnterLock.Target != null && tempMessage.CheckEnterLock() == true)
            {
                if (tempMessage.ExitCallback != null && tempMessage.ExitCallback.Target != null)
                {
                    if (tempWordData.BaseState == CardState.Hint)
                    {
                        outLineImage.sprite = outLineSprite[1];
                    }
                    else
                    {
                        outLineImage.gameObject.SetAct(false);
                    }
                    RefreshToTempState();
                    tempMessage.ExitCallback(tempWordData.Id);
                }
            }
        }
        /// <summary>
        /// 指针按下响应方法
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Presses are ignored while the play view is locked, for a locked card, and while a
            // return move holds ShowCorrect.
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }

            if (selfLock)
            {
                return;
            }

            if (tempWordData.NowCardState == CardState.ShowCorrect)
            {
                return;
            }

            if (tempWordData.TouchEnable && tempWordData.NowCardState != CardState.Extra)
            {
                // canDrag is set even when there is no ClickCallback. SetInputData, which brings
                // the card to the front and enlarges it, runs only together with the callback.
                canDrag = true;
                if (tempMessage.ClickCallback != null && tempMessage.ClickCallback.Target != null)
                {
                    SetInputData();
                    tempMessage.ClickCallback(tempWordData.Id);
                }
            }
        }
        /// <summary>
        /// 指针松开响应方法
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }
            if (selfLock)
            {
                return;
            }
            // MoveLayer is made hit-testable again here as well as in ResetInputData, because
            // SetInputData switched it off on press.
            canDrag = false;
            MoveLayer.raycastTarget = true;
            //点击拖动，会默认轻微移动并触发一次放置
            if (moveLength > 20)
            {
                // A release counts as a drop only past 20 scaled units. moveLength is not cleared
                // here but in ResetInputData. A press that moved between 20 and 30 units triggers
                // the check even though the card never followed the pointer.
                if (tempMessage.CheckResultCallback != null && tempMessage.CheckResultCallback.Target != null)
                {
                    tempMessage.CheckResultCallback();
                }
            }
        }
        /// <summary>
        /// 指针拖动响应方法
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (MonoSingleton<PlayViewController>.Instance.GetLockState())
            {
                return;
            }
            if (selfLock)
            {
                return;
            }

            if (canDrag)
            {
                // This is the scaled distance for one drag event: on a screen 2668 pixels tall, a
                // 40-pixel vertical drag adds 20 to moveLength. The card only starts to follow
                // once the total passes 30.
                var deltaMoveDis = new Vector2(moveOffsetScale.x * eventData.delta.x, moveOffsetScale.y * eventData.delta.y);
                moveLength += deltaMoveDis.magnitude;
                if (moveLength > 30)
                {
                    // Called with the pointer id while CheckEnterLock reports false. Once it
                    // reports true, OnPointerEnter on the cards passes on to EnterCallback.
                    if (tempMessage.CheckEnterLock() == false)
                    {
                        if (tempMessage.OpenEnterLock != null && tempMessage.OpenEnterLock.Target != null)
                        {
                            tempMessage.OpenEnterLock(eventData.pointerId);
                        }
                    }
                    // The card is drawn 30 reference units above the pointer. Dividing 30 by the y
                    // factor gives screen pixels, 60 at a factor of 0.5. Camera.main converts the
                    // point to world space, and the card keeps its own z.
                    Vector2 tempPos = new Vector2(eventData.position.x, eventData.position.y + 30 / moveOffsetScale.y);
                    var vec = Camera.main.ScreenToWorldPoint(tempPos);
                    selfRectTransform.position = new Vector3(vec.x, vec.y, selfRectTransform.position.z);
                    SetBgToHalf();
                }
            }
        }
        /// <summary>
        /// 设置按下时背景半透明
        /// </summary>
        private void SetBgToHalf()
        {
            // Keeps the color and sets alpha to 0.93. The next SetShowInfo with a different
            // bgColor replaces it.
            background.color = new Color(background.color.r, background.color.g, background.color.b, 0.93f);
        }
        /// <summary>
        /// 重置输入监听数据
        /// </summary>
        private void ResetInputData()
        {
            // Every refresh and move calls this. It clears drag tracking, restores scale 1 unless
            // the card is locked, and resets the accumulated distance so the next press starts
            // from 0.
            canDrag = false;

            nowCanCheckEnter = false;
            if (!selfLock)
            {
                transform.localScale = Vector3.one;
            }
            // During a return move (ShowCorrect) the outline is left alone. Otherwise a Hint base
            // keeps the hint sprite without changing whether the outline is active, and any other
            // base hides it.
            if (tempWordData.NowCardState != CardState.ShowCorrect)
            {
                if (tempWordData.BaseState == CardState.Hint)
                {
                    outLineImage.sprite = outLineSprite[1];
                }
                else
                {
                    outLineImage.gameObject.SetAct(false);
                }
            }
            moveLength = 0;
            MoveLayer.raycastTarget = true;
        }
        /// <summary>
        /// 设置输入监听数据
        /// </summary>
        private void SetInputData()
        {
            // Moves the card to the end of its siblings so it draws on top, and enlarges it to
            // 1.15 unless it is locked. MoveLayer stops receiving raycasts until release or
            // ResetInputData.
            transform.SetAsLastSibling();
            if (!selfLock)
            {
                transform.localScale = Vector3.one * 1.15f;
            }
            MoveLayer.raycastTarget = false;
        }
        /// <summary>
        /// 设置移动动画
        /// </summary>
        public void SetMove(Vector3 target)
        {
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            // Flies to a world-space target over 1 s and hands the object back to the pool when
            // done. The background shrinks to 0.3 between 0.1 s and 0.7 s, so it finishes before
            // the flight; Init resets that scale for the next use.
            moveTween = transform.DOMove(target, 1f).OnComplete(() =>
            {
                GameObjectPoolManager.Recycle(gameObject);
            });
            scaleTween = background.transform.DOScale(Vector3.one * 0.3f, 0.6f).SetDelay(0.1f);
        }
        /// <summary>
        /// 设置1/2道具卡片显示状态下的显示信息
        /// </summary>
        /// <param name="wordInfo">卡片文字信息</param>
        public void SetHalfCard(string wordInfo)
        {
            // Starts from the default look, then overrides it. selfLock makes Exit, Down, Up and
            // Drag return early, and keeps ResetInputData and SetInputData from scaling the card.
            // The background is set to white at a quarter opacity.
            SetShowInfo(defaultShow);
            ResetSize();
            selfLock = true;
            infoLabel.text = wordInfo;
            background.color = new Color(1, 1, 1, 0.25f);
            outLineImage.gameObject.SetAct(false);
        }
        /// <summary>
        /// 回收方法
        /// </summary>
        public void Recycle()
        {
            // Both tweens are stopped so their OnComplete actions do not run after this point.
            // That includes ResetMove's state restore, which is why the base state is put back
            // below.
            if (moveTween != null)
            {
                moveTween.Kill();
            }
            if (scaleTween != null)
            {
                scaleTween.Kill();
            }
            SetShowInfo(defaultShow.Copy());
            CardShow = false;
            selfLock = false;
            canDrag = true;
            // tempWordData stays null until Init or InitForHalf stores it.
            if (tempWordData != null)
            {
                tempWordData.NowCardState = tempWordData.BaseState;
            }
        }
        /// <summary>
        /// 设置引导组件
        /// </summary>
        private void SetGuideItemController()
        {
            // Runs on each refresh, so the guide component gets the current card id before
            // TryRegister.
            tempGuideCellController.IsCard = true;
            tempGuideCellController.GuideId = tempWordData.Id;
            tempGuideCellController.TryRegister();
        }
    }
}
