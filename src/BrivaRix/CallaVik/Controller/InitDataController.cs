/*
 * Holds the starting values a new PlayController copies: coins, owned hints, super hints and
 * clues, their coin prices, unlock levels, and the extra-word reward settings passed to ExtraMgr.
 */
using UnityEngine;

namespace BrivaRix.CallaVik.Controller
{
    /// <summary>
    /// 初始数据：开局金币与道具、价格、开放等级、额外奖励
    /// </summary>
    public class InitDataController : Singleton<InitDataController>
    {
        public int Coin = 100;
        public int HintCost = 20;
        public int SuperHintCost = 40;
        public int CuleCost = 30;
        public int HintCount = 1;
        public int SuperHintCount = 1;
        public int Cule = 1;
        public int OpenHintLevel = 1;
        public int OpenClueLevel = 1;
        public int OpenSuperHintLevel = 2;
        public int ExtraFullNumber = 2;
        public int ExtraReward = 25;

        /// <summary>
        /// 卡牌字体
        /// </summary>
        public Font CardFont
        {
            // Loads the font from Resources on every read; nothing is cached here.
            get { return Resources.Load<Font>("Fonts/CardFont"); }
        }
    }
}
