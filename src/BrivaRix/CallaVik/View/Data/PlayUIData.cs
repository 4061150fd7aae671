/*
 * Plain data holders for the play screen: PlayUIData carries level, gold and item prices, and
 * ExtraWordData carries extra-word progress counts with collect and extra callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrivaRix.CallaVik.View.Data
{
    public class PlayUIData
    {
        public int CurrLevel;
        public int GoldCount = 0;
        public int SearchPrice;
        public int AidPrice;
        public int GuidePrice;
        public int HintPrices;

    }

    public class ExtraWordData
    {
        public int TotalCount { get; set; }
        public int CurrentCount { get; set; }
        public UnityAction Collect { get; set; }
        public UnityAction Extra { get; set; }
    }
}
