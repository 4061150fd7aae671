/*
 * Defines the per-cell record that PlayController keeps as live board state and sends to the view
 * as copies, plus the enums its replies use. NowCardState is what a reply shows, BaseState the
 * lasting state, and LastCardState the state restored when a hint is cleared.
 */
using UnityEngine;

namespace BrivaRix.CallaVik.WordJumblePlaySDK
{
    /// <summary>
    /// 卡片状态
    /// </summary>
    public enum CardState
    {
        Normal,
        Choose,
        Hint,
        Correct,
        Lock,
        AddUI,
        Show,
        Extra,
        ShowError,
        ShowCorrect,
        TurnToTemp,
        TimeOutTop,
        TimeOut,
        QuickSell
    }

    /// <summary>
    /// 额外单词状态：Invalid 非交换应答，None 普通行，Temp 已找到过的额外单词，Extra 首次找到
    /// </summary>
    public enum ExtraState
    {
        Invalid,
        None,
        Temp,
        Extra
    }

    /// <summary>
    /// 关卡状态
    /// </summary>
    public enum GameStateType
    {
        Playing,
        Finsih
    }

    /// <summary>
    /// 引导事件
    /// </summary>
    public enum GuideEventType
    {
        ExtraEvent
    }

    /// <summary>
    /// 一个格子的数据。Id 与 Pos 固定（x 行，y 列），字母在格子之间移动
    /// </summary>
    public class WordCellPlayData
    {
        public int Id;
        public Vector2Int Pos;
        public string CellText;
        public CardState NowCardState = CardState.Normal;
        public CardState BaseState = CardState.Normal;
        public CardState LastCardState = CardState.Normal;
        /// <summary>
        /// 本次应答播放动画的序号，-1 表示不播放
        /// </summary>
        public int IndexOfSameStateCardArray = -1;
        public ExtraState TempExtraState = ExtraState.Invalid;
        /// <summary>
        /// Set by SuperHint to its use count modulo 6, so values run from 0 to 5.
        /// </summary>
        public int SuperHintSortIndex;
        /// <summary>
        /// Cleared when the row locks; PlayController treats the first cell's flag as the whole
        /// row's finished state.
        /// </summary>
        public bool TouchEnable = true;

        public WordCellPlayData Copy()
        {
            return (WordCellPlayData)MemberwiseClone();
        }
    }
}
