/*
 * Holds a string with its display color, font and size; the color defaults to white.
 */
using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// 文字样式：文字、颜色、字体、字号
    /// </summary>
    public class TextData
    {
        public string Value;
        public Color FontColor = Color.white;
        public Font TextFont;
        public int FontSize;
    }
}
