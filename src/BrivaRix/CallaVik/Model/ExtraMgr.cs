/*
 * Tracks extra words found since the last Init. usedExtraCount only grows, while NowCollectNumber
 * is reward progress that PlayController.CollectExtraReward lowers by FullNumber once IsFull.
 * AddExtra raises both together.
 */
namespace BrivaRix.CallaVik.Model
{
    /// <summary>
    /// 额外单词：找到的总数与奖励进度
    /// </summary>
    public class ExtraMgr : Singleton<ExtraMgr>
    {
        private int usedExtraCount;
        /// <summary>
        /// 当前进度
        /// </summary>
        public int NowCollectNumber;
        /// <summary>
        /// 满进度
        /// </summary>
        public int FullNumber;
        /// <summary>
        /// 满进度奖励的金币
        /// </summary>
        public int RewardNumber;

        /// <summary>
        /// 新游戏：进度与数量清零
        /// </summary>
        public void Init(int fullNumber, int rewardNumber)
        {
            usedExtraCount = 0;
            NowCollectNumber = 0;
            FullNumber = fullNumber;
            RewardNumber = rewardNumber;
        }

        public void AddExtra()
        {
            usedExtraCount++;
            NowCollectNumber++;
        }

        /// <summary>
        /// 到目前为止找到的额外单词数
        /// </summary>
        public int GetUsedExtraCount()
        {
            return usedExtraCount;
        }

        public bool IsFull()
        {
            // With FullNumber 0, this is true from the start.
            return NowCollectNumber >= FullNumber;
        }
    }
}
