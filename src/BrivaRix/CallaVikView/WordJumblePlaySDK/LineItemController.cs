/*
 * Drives one row bar in the word-jumble play view. It places and sizes its RectTransform from a
 * row index, a cell count and the total row count, and switches its background color and outline
 * sprite among normal, extra and finish looks. Init loads the colors and sprites that the state
 * methods index into and caches the transform that SetPos uses. Each Set*State plays a complete
 * flash, while each Show/Hide pair splits that flash so a caller can hold the outline up. Every
 * state change first kills running tweens on the canvas group, so a newer state overrides an
 * unfinished one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrivaRix.CallaVik.WordJumblePlaySDK;

namespace BrivaRix.CallaVikView.WordJumblePlaySDK
{
    public class LineItemController : MonoBehaviour
    {
        public Image backgroundImage;
        public Image outLineImage;
        /// <summary>
        /// Its alpha is the value every outline fade tweens.
        /// </summary>
        public CanvasGroup OutLineAnimationGroup;

        // 背景顏色
        public List<Color> colorArray = new List<Color>();
        // 外框
        private List<Sprite> outLineSpriteArray = new List<Sprite>();

        /// <summary>
        /// 每個格子的長度
        /// </summary>
        private float onceAdd;

        /// <summary>
        /// 每個格子的一半
        /// </summary>
        private float halfAdd;

        /// <summary>
        /// 每個線的編號
        /// </summary>
        private int templineNumber;

        /// <summary>
        /// 格子數量
        /// </summary>
        private int tempChildCount;

        /// <summary>
        /// 線數量
        /// </summary>
        private int lineCount;

        /// <summary>
        /// 紅線圖片
        /// </summary>
        private RectTransform myTransform;

        private void Start()
        {

        }

        private void Update()
        {

        }

        /// <summary>
        /// 建立物件，由外部呼叫
        /// </summary>
        public void Init(int lineNumber, int childCount, int tempLineCount )
        {
            // 設置圖片
            SetImage();

            // SetNormalState hides the outline object but never resets alpha, so alpha is zeroed
            // here.
            OutLineAnimationGroup.alpha = 0;
            // 每個線和列數量
            templineNumber = lineNumber;
            tempChildCount = childCount;

            // 線數量
            lineCount = tempLineCount;

            myTransform = transform as RectTransform;

            // This must follow SetImage, because it reads colorArray[0].
            SetNormalState();

            // 設置位置
            SetPos();
        }

        private void SetImage()
        {
            // Clearing first means each call leaves exactly two entries, so repeated Init calls do
            // not grow the list. Index 0 is the extra outline and index 1 is the correct outline.
            outLineSpriteArray.Clear();

            // extra
            if (Singleton<PlayViewImageController>.Instance.ContainsKey("GameUI_OutLine_Extra_Zone"))
            {
                outLineSpriteArray.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_OutLine_Extra_Zone"));
            }
            else
            {
                // A missing key stores null, so that the correct sprite still sits at index 1.
                outLineSpriteArray.Add(null);
            }

            // correct
            if (Singleton<PlayViewImageController>.Instance.ContainsKey("GameUI_OutLine_Correct_Zone"))
            {
                outLineSpriteArray.Add(Singleton<PlayViewImageController>.Instance.GetImage("GameUI_OutLine_Correct_Zone"));
            }
            else
            {
                outLineSpriteArray.Add(null);
            }

            // The colors are stored in a fixed order: 0 is normal, 1 is extra and 2 is finish. The
            // state methods use these indices.
            colorArray.Clear();

            // normal
            colorArray.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_LineNormalColor"));
            // extra
            colorArray.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_LineExtraColor"));
            // correct
            colorArray.Add(Singleton<PlayViewTextController>.Instance.GetTextColor("PlayUI_Zone_LineFinishColor"));
        }


        /// <summary>
        /// 設置紅線位置
        /// </summary>
        private void SetPos()
        {
            // 計算偏移數值
            float addNumber = 0;
            // The 3-row offset is exactly half of the 2-row one, and 4 rows need none. Any other
            // count leaves the offset at 0.
            switch (lineCount)
            {
                // 2個燈線
                case 2:
                    addNumber = 66 + JumbleConfigMgr.Instance.cellH;

                    break;
                // 3個燈線
                case 3:
                    addNumber = 33 + JumbleConfigMgr.Instance.cellH * 0.5f;
                    break;
                // 4個燈線
                case 4:
                    addNumber = 0;
                    break;
            }

            // 計算位置
            float posY = addNumber + (templineNumber * (JumbleConfigMgr.Instance.yLen + JumbleConfigMgr.Instance.cellH)) - 333 + 14;
            // For example, with 4 rows, row 1, yLen 10 and cellH 100, posY = 0 + 1 * 110 - 333 +
            // 14 = -209.
            myTransform.anchoredPosition = new Vector2(0, posY);
            // Width is the cell count times the config step plus 12, and height is one cell plus
            // 18. For example, 5 cells with a step of 80 give a width of 412.
            myTransform.sizeDelta = new Vector2(tempChildCount * JumbleConfigMgr.Instance.onceAdd + 12 , JumbleConfigMgr.Instance.cellH + 18);
        }

        /// <summary>
        /// 設置為一般
        /// </summary>
        public void SetNormalState()
        {
            // DOKill does not complete the tweens, so their OnComplete callbacks never fire, and
            // an older flash cannot reset a newer state later.
            OutLineAnimationGroup.DOKill();
            outLineImage.gameObject.SetAct(false);
            backgroundImage.color = colorArray[0];
        }

        /// <summary>
        /// 設置為extra
        /// </summary>
        public void SetExtraState()
        {
            OutLineAnimationGroup.DOKill();
            backgroundImage.color = colorArray[1];
            outLineImage.sprite = outLineSpriteArray[0];
            outLineImage.gameObject.SetAct(true);

            OutLineAnimationGroup.alpha = 0;

            // The outline fades in over 0.2s and then out over 0.8s, after which SetNormalState
            // restores the normal color. The whole flash lasts about one second.
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                OutLineAnimationGroup.DOFade(0f, 0.8f).OnComplete(() =>
                {
                    SetNormalState();
                });
            });
        }

        /// <summary>
        /// 顯示為extra
        /// </summary>
        public void ShowExtraState()
        {
            OutLineAnimationGroup.DOKill();
            backgroundImage.color = colorArray[1];
            outLineImage.sprite = outLineSpriteArray[0];
            outLineImage.gameObject.SetAct(true);

            OutLineAnimationGroup.alpha = 0;

            // Alpha stays at 1 after this fade. Only HideExtraState or another state call ends the
            // extra look.
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {

            });

        }

        /// <summary>
        /// 隱藏extra
        /// </summary>
        public void HideExtraState()
        {
            OutLineAnimationGroup.DOKill();
            // Alpha starts from 1 whatever its current value, so hiding a half-finished show jumps
            // to full first.
            OutLineAnimationGroup.alpha = 1;

            // Only after the fade ends does SetNormalState put back the normal color and hide the
            // outline.
            OutLineAnimationGroup.DOFade(0f, 0.8f).OnComplete(() =>
            {
                SetNormalState();
            });

        }

        /// <summary>
        /// 設置為完成
        /// </summary>
        public void SetFinishState()
        {
            OutLineAnimationGroup.DOKill();
            backgroundImage.color = colorArray[2];
            outLineImage.sprite = outLineSpriteArray[1];
            outLineImage.gameObject.SetAct(true);
            OutLineAnimationGroup.alpha = 0;

            // This is the same flash as SetExtraState, but it uses the finish color and the
            // correct sprite.
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                OutLineAnimationGroup.DOFade(0f, 0.8f).OnComplete(() =>
                {
                    SetNormalState();
                });
            });
        }

        /// <summary>
        /// 顯示為完成
        /// </summary>
        public void ShowFinishState()
        {
            OutLineAnimationGroup.DOKill();
            backgroundImage.color = colorArray[2];
            outLineImage.sprite = outLineSpriteArray[1];
            outLineImage.gameObject.SetAct(true);
            OutLineAnimationGroup.alpha = 0;

            // The finish look stays up until HideFinishState or another state call.
            OutLineAnimationGroup.DOFade(1, 0.2f).OnComplete(() =>
            {

            });
        }

        /// <summary>
        /// 隱藏finish
        /// </summary>
        public void HideFinishState()
        {
            OutLineAnimationGroup.DOKill();
            // As in HideExtraState, the fade always starts from full alpha.
            OutLineAnimationGroup.alpha = 1;

            OutLineAnimationGroup.DOFade(0f, 0.8f).OnComplete(() =>
            {
                SetNormalState();
            });
        }

        /// <summary>
        /// 回收
        /// </summary>
        public void Recycle()
        {
            // This stops tweens and restores the normal look. Position and size are left as they
            // are.
            SetNormalState();
        }
    }
}
