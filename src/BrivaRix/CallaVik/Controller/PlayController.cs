/*
 * Runs the rules of a word-unscramble level. The constructor reads every level from the
 * Data/Levels text asset, and LoadLevel builds a grid of cells whose letters move between cells
 * while each cell's Id and Pos stay fixed. UseKey, Hint, SuperHint and Clue change the grid, the
 * item counts or the theme flag. They answer through callbacks with flat copies indexed by Id, so
 * the view never holds the live cells. Rows lock once they spell their word, and GetGameState then
 * advances CurrentLevelId once per level. Items are paid from owned counts first, then from coins,
 * and extra words feed the ExtraMgr singleton's reward progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrivaRix.CallaVik.Model;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using SelbeRix.Ads.Scripts;
using UnityEngine;

namespace BrivaRix.CallaVik.Controller
{
    /// <summary>
    /// 玩法规则：关卡、交换、道具、额外单词与引导
    /// </summary>
    public class PlayController
    {
        #region 数据

        /// <summary>
        /// 一关：主题、背景、每行 { 单词, 开局显示, 额外单词... }
        /// </summary>
        private class LevelData
        {
            public string Theme;
            public string BgId;
            /// <summary>
            /// Each entry holds one row's comma-split fields. The cell count comes from the shown
            /// string at index 1, and IsRight indexes the word at index 0 by column, so the word
            /// needs at least as many letters as the shown string.
            /// </summary>
            public List<string[]> Rows = new List<string[]>();
        }

        /// <summary>
        /// Filled once by the constructor and not changed afterwards; LoadLevel picks from it
        /// cyclically.
        /// </summary>
        private List<LevelData> levelList = new List<LevelData>();
        private LevelData nowLevel;
        /// <summary>
        /// 棋盘（按行）。Id 按行从 0 开始，所以平铺后下标即 Id
        /// </summary>
        private List<List<WordCellPlayData>> map = new List<List<WordCellPlayData>>();
        /// <summary>
        /// 本关已找到的额外单词
        /// </summary>
        private HashSet<string> foundExtra = new HashSet<string>();
        /// <summary>
        /// Reset by LoadLevel and set by a paid clue or a watched rewarded video; it switches
        /// CurrentTheme from the masked form to the full text.
        /// </summary>
        private bool themeOpen;
        /// <summary>
        /// Makes GetGameState advance CurrentLevelId once per level, even when the finished state
        /// is polled repeatedly.
        /// </summary>
        private bool levelDone;
        /// <summary>
        /// Counts super hints used this level; each filled row stores this count modulo 6, so the
        /// seventh use gives 0 again.
        /// </summary>
        private int superHintUsed;
        /// <summary>
        /// Counts consecutive accepted swaps that each locked at least one row. An accepted swap
        /// that locks none resets it to 0, while rejected swaps and SuperHint leave it as is.
        /// </summary>
        private int combo;
        /// <summary>
        /// Both guide flags last for the controller's life; LoadLevel does not reset them.
        /// </summary>
        private bool guideShown;
        private bool extraGuideShown;

        /// <summary>
        /// Copied from InitDataController by the constructor, then spent through UseItem and raised
        /// by CollectExtraReward.
        /// </summary>
        public int Coin;
        public int HintCount;
        public int SuperHintCount;
        public int Cule;
        /// <summary>
        /// Level ids are 1-based; maxLevelId only grows, holding the highest CurrentLevelId
        /// reached.
        /// </summary>
        public int CurrentLevelId = 1;
        public int maxLevelId = 1;

        /// <summary>
        /// Prices are read from InitDataController on each access rather than copied.
        /// </summary>
        public int HintCost
        {
            get { return Singleton<InitDataController>.Instance.HintCost; }
        }

        public int SuperHintCost
        {
            get { return Singleton<InitDataController>.Instance.SuperHintCost; }
        }

        public int CuleCost
        {
            get { return Singleton<InitDataController>.Instance.CuleCost; }
        }

        /// <summary>
        /// 主题：线索前只显示首字母（"P___"，空格保留）
        /// </summary>
        public string CurrentTheme
        {
            get
            {
                string tempTheme = nowLevel.Theme;
                // Example: theme "Pet Food" becomes "P__ ____". Only index 0 and spaces are kept,
                // so later words show no first letter.
                return themeOpen ? tempTheme : new string(tempTheme.Select((x, i) => i == 0 || x == ' ' ? x : '_').ToArray());
            }
        }

        public BannerAdPosType BannerType
        {
            get
            {
                // With no banner showing, the type is None and bannerHeight is 0.
                if (!AdsManager.BannerShowing)
                {
                    return BannerAdPosType.None;
                }

                return AdsManager.BannerPosition == AdPosition.Top ? BannerAdPosType.Top : BannerAdPosType.Bottom;
            }
        }

        public int bannerHeight
        {
            get { return AdsManager.BannerShowing ? AdsManager.BannerHeight : 0; }
        }

        #endregion

        #region 初始化与关卡

        /// <summary>
        /// 新游戏：初始值、额外奖励清零、读关卡表并载入第一关
        /// </summary>
        public PlayController()
        {
            var tempInit = Singleton<InitDataController>.Instance;
            Coin = tempInit.Coin;
            HintCount = tempInit.HintCount;
            SuperHintCount = tempInit.SuperHintCount;
            Cule = tempInit.Cule;
            // Extra-word progress lives in the ExtraMgr singleton, and Init zeroes it for the new
            // game.
            ExtraMgr.Instance.Init(tempInit.ExtraFullNumber, tempInit.ExtraReward);
            // Each non-blank line not starting with # is one level, and Trim also drops a trailing
            // carriage return. Example: "Pets|bg1|CAT,TCA,ACT;DOG,GOD" gives theme Pets and
            // background bg1. Its first row has word CAT, shown TCA and extra ACT, and its second
            // row has word DOG, shown GOD.
            foreach (string tempLine in Resources.Load<TextAsset>("Data/Levels").text.Split('\n'))
            {
                string tempText = tempLine.Trim();
                if (tempText.Length == 0 || tempText.StartsWith("#"))
                {
                    continue;
                }

                // A line with fewer than three |-separated fields throws IndexOutOfRangeException
                // on the next line.
                string[] tempParts = tempText.Split('|');
                var tempLevel = new LevelData { Theme = tempParts[0], BgId = tempParts[1] };
                foreach (string tempRow in tempParts[2].Split(';'))
                {
                    tempLevel.Rows.Add(tempRow.Split(','));
                }

                levelList.Add(tempLevel);
            }

            LoadLevel();
        }

        /// <summary>
        /// 载入当前关（关卡表循环），重建棋盘
        /// </summary>
        public void LoadLevel()
        {
            // Example: with 5 levels, CurrentLevelId 7 loads index (7 - 1) % 5 = 1. An empty table
            // throws DivideByZeroException.
            nowLevel = levelList[(CurrentLevelId - 1) % levelList.Count];
            map.Clear();
            foundExtra.Clear();
            themeOpen = false;
            levelDone = false;
            superHintUsed = 0;
            combo = 0;
            // Ids continue across rows: rows of 3 and 4 letters get ids 0-2 and 3-6.
            int tempId = 0;
            for (int i = 0; i < nowLevel.Rows.Count; i++)
            {
                string tempShow = nowLevel.Rows[i][1];
                var tempRow = new List<WordCellPlayData>();
                for (int j = 0; j < tempShow.Length; j++)
                {
                    // Pos.x is the row and Pos.y the column; every cell starts touchable with
                    // Normal states.
                    tempRow.Add(new WordCellPlayData { Id = tempId++, Pos = new Vector2Int(i, j), CellText = tempShow[j].ToString() });
                }

                map.Add(tempRow);
            }
        }

        public string GetBgResourcesId()
        {
            return nowLevel.BgId;
        }

        public void GetGameLayoutData(Action<LayoutUIData> callback)
        {
            // The view receives a copy of each row, never the live cells.
            var tempRows = map.Select(x => x.Select(y => Show(y, ExtraState.Invalid)).ToList()).ToList();
            callback?.Invoke(new LayoutUIData { Map = tempRows, ThemeInfo = CurrentTheme });
        }

        public Task GetGameLayoutRefreshData(Action<List<WordCellPlayData>> callback)
        {
            // Completes synchronously; the callback has already run when the task is returned.
            callback?.Invoke(GetFlatMap(ExtraState.Invalid));
            return Task.CompletedTask;
        }

        /// <summary>
        /// 每行都完成时为 Finsih；第一次发现时关卡前进一关
        /// </summary>
        public GameStateType GetGameState()
        {
            // A row counts as finished once its first cell is untouchable, whether it was spelled
            // or filled by SuperHint.
            if (map.Exists(x => !IsRowFinish(x)))
            {
                return GameStateType.Playing;
            }

            if (!levelDone)
            {
                levelDone = true;
                CurrentLevelId++;
                maxLevelId = Math.Max(maxLevelId, CurrentLevelId);
            }

            return GameStateType.Finsih;
        }

        public int GetCombo()
        {
            return combo;
        }

        #endregion

        #region 交换

        /// <summary>
        /// 交换两个格子的字母，结算完成行与额外单词
        /// </summary>
        public Task UseKey(List<int> ids, Action<UseKeyUIData> callback)
        {
            // Ids index this flat list directly because they follow row-major order.
            var tempAll = map.SelectMany(x => x).ToList();
            var tempData = new UseKeyUIData();
            // Rejected unless there are exactly two distinct in-range ids on touchable cells. A
            // rejected reply keeps State false and puts the unchanged map in ExtraInfo, and combo
            // is untouched.
            if (ids == null || ids.Count != 2 || ids[0] == ids[1] || ids.Exists(x => x < 0 || x >= tempAll.Count || !tempAll[x].TouchEnable))
            {
                tempData.ExtraInfo = new UseKeyExtraInfo { Map = GetFlatMap(ExtraState.None) };
                callback?.Invoke(tempData);
                return Task.CompletedTask;
            }

            WordCellPlayData tempA = tempAll[ids[0]];
            WordCellPlayData tempB = tempAll[ids[1]];
            string tempText = tempA.CellText;
            tempA.CellText = tempB.CellText;
            tempB.CellText = tempText;
            // Pending hint marks are restored before results are built, even when the swap did not
            // involve the hinted cells.
            ClearHint();
            if (Singleton<GuideController>.Instance.IsShowing)
            {
                Singleton<GuideController>.Instance.HideGuide();
            }

            tempData.State = true;
            // This snapshot is taken before rows lock; CheckFinishRows then replaces the entries
            // of rows that lock on this swap.
            tempData.Map = GetFlatMap(ExtraState.None);
            bool tempFinish = CheckFinishRows(tempData.Map);
            for (int i = 0; i < map.Count; i++)
            {
                string tempWord = RowText(map[i]);
                // Rows locked just above are skipped as finished. Extras match any entry from
                // index 2 on: a row for CAT with extra ACT that now reads ACT counts.
                if (!IsRowFinish(map[i]) && Array.IndexOf(nowLevel.Rows[i], tempWord, 2) >= 0)
                {
                    // Add returns false for a word already found this level. A repeat therefore
                    // adds no progress, is marked Temp and gets index -1, while a first find is
                    // marked Extra with its column as index.
                    bool tempNew = foundExtra.Add(tempWord);
                    if (tempNew)
                    {
                        ExtraMgr.Instance.AddExtra();
                    }

                    foreach (var tempCell in map[i])
                    {
                        tempData.Map[tempCell.Id].TempExtraState = tempNew ? ExtraState.Extra : ExtraState.Temp;
                        tempData.Map[tempCell.Id].IndexOfSameStateCardArray = tempNew ? tempCell.Pos.y : -1;
                    }
                }
            }

            // tempFinish counts only rows locked by this swap.
            combo = tempFinish ? combo + 1 : 0;
            callback?.Invoke(tempData);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 拼出单词的行锁定；应答中为 QuickSell，序号为列
        /// </summary>
        private bool CheckFinishRows(List<WordCellPlayData> showMap)
        {
            // Returns true if at least one row locked. showMap must be the flat map, because its
            // entries are addressed by Id.
            bool tempFinish = false;
            for (int i = 0; i < map.Count; i++)
            {
                if (IsRowFinish(map[i]) || RowText(map[i]) != nowLevel.Rows[i][0])
                {
                    continue;
                }

                tempFinish = true;
                foreach (var tempCell in map[i])
                {
                    tempCell.NowCardState = tempCell.BaseState = CardState.Lock;
                    tempCell.TouchEnable = false;
                    // The new copy takes the live Lock state and keeps the extra state already in
                    // showMap, then shows QuickSell in the reply only.
                    var tempShow = showMap[tempCell.Id] = Show(tempCell, showMap[tempCell.Id].TempExtraState);
                    tempShow.NowCardState = CardState.QuickSell;
                    tempShow.IndexOfSameStateCardArray = tempCell.Pos.y;
                }
            }

            return tempFinish;
        }

        #endregion

        #region 道具

        public void Hint(Action<HintUIData> callback)
        {
            Hint(callback, null);
        }

        /// <summary>
        /// 标记第一未完成行的第一个错误格与持有其所需字母的格子
        /// </summary>
        public void Hint(Action<HintUIData> callback, Action<bool> useState)
        {
            // A pair that is already marked comes back unchanged from GetHintPair. Repeating Hint
            // then charges nothing, re-sends the map and reports false.
            var tempPair = GetHintPair();
            bool tempMarked = tempPair != null && tempPair[0].BaseState == CardState.Hint;
            // When no pair exists or the item cannot be paid, the callback is skipped and only
            // useState(false) runs.
            if (tempPair == null || (!tempMarked && !UseItem(ref HintCount, HintCost)))
            {
                useState?.Invoke(false);
                return;
            }

            for (int i = 0; i < tempPair.Count && !tempMarked; i++)
            {
                // LastCardState keeps the prior base state for ClearHint.
                tempPair[i].LastCardState = tempPair[i].BaseState;
                tempPair[i].NowCardState = tempPair[i].BaseState = CardState.Hint;
            }

            callback?.Invoke(new HintUIData { Map = GetFlatMap(ExtraState.Invalid) });
            useState?.Invoke(!tempMarked);
        }

        public void SuperHint(Action<SuperHintUIData> callback)
        {
            SuperHint(callback, null);
        }

        /// <summary>
        /// 填好第一未完成行：得到字母的格子 Correct，行外被换走字母的格子 TurnToTemp，序号为步数
        /// </summary>
        public void SuperHint(Action<SuperHintUIData> callback, Action<bool> useState)
        {
            // With no unfinished row, or no way to pay, the board is unchanged, but a reply is
            // still sent and useState gets false.
            int tempRowIndex = map.FindIndex(x => !IsRowFinish(x));
            bool tempUse = tempRowIndex >= 0 && UseItem(ref SuperHintCount, SuperHintCost);
            var tempSteps = new Dictionary<int, KeyValuePair<CardState, int>>();
            if (tempUse)
            {
                ClearHint();
                var tempAll = map.SelectMany(x => x).ToList();
                string tempWord = nowLevel.Rows[tempRowIndex][0];
                int tempStep = 0;
                // Example: word CAT shown TCA. Column 0 takes C from column 1 (TCA to CTA, step
                // 0), then column 1 takes A from column 2 (CTA to CAT, step 1). Column 2 is then
                // right and is skipped.
                foreach (var tempCell in map[tempRowIndex])
                {
                    string tempNeed = tempWord[tempCell.Pos.y].ToString();
                    if (tempCell.CellText == tempNeed)
                    {
                        continue;
                    }

                    // Same-row donors come first because false sorts before true. First throws
                    // InvalidOperationException when no touchable, misplaced cell holds the
                    // letter.
                    var tempFrom = tempAll.Where(x => x.TouchEnable && x != tempCell && x.CellText == tempNeed && !IsRight(x))
                        .OrderBy(x => x.Pos.x != tempRowIndex).First();
                    tempFrom.CellText = tempCell.CellText;
                    tempCell.CellText = tempNeed;
                    // Keyed by Id, so a cell moved twice keeps its later step.
                    tempSteps[tempCell.Id] = new KeyValuePair<CardState, int>(CardState.Correct, tempStep);
                    // 本行的格子最终都会拿到自己的字母
                    tempSteps[tempFrom.Id] = new KeyValuePair<CardState, int>(tempFrom.Pos.x == tempRowIndex ? CardState.Correct : CardState.TurnToTemp, tempStep);
                    tempStep++;
                }

                foreach (var tempCell in map[tempRowIndex])
                {
                    // The whole row locks as Correct, including letters that were already in
                    // place.
                    tempCell.NowCardState = tempCell.BaseState = CardState.Correct;
                    tempCell.TouchEnable = false;
                    tempCell.SuperHintSortIndex = superHintUsed % 6;
                }

                superHintUsed++;
            }

            var tempMap = GetFlatMap(ExtraState.Invalid);
            // Only moved cells get an animation state and step; all other cells keep index -1.
            foreach (var tempStep in tempSteps)
            {
                tempMap[tempStep.Key].NowCardState = tempStep.Value.Key;
                tempMap[tempStep.Key].IndexOfSameStateCardArray = tempStep.Value.Value;
            }

            // 换走的字母可能让别的行拼对
            CheckFinishRows(tempMap);
            callback?.Invoke(new SuperHintUIData { Map = tempMap });
            useState?.Invoke(tempUse);
        }

        /// <summary>
        /// 线索：isRV 为 true 时看激励视频，否则用拥有的线索或金币
        /// </summary>
        public void Clue(Action<ClueUIData> callback, bool isRV)
        {
            // The video path charges nothing and reveals the theme only when the ad reports it
            // watched. The callback runs inside the ad callback in both cases.
            if (isRV && !themeOpen)
            {
                AdsManager.ShowRewardedVideo(watched =>
                {
                    themeOpen |= watched;
                    callback?.Invoke(new ClueUIData { ThemeInfo = CurrentTheme });
                });
                return;
            }

            // Also reached with isRV set when the theme is already open; UseClue then charges
            // nothing.
            UseClue();
            callback?.Invoke(new ClueUIData { ThemeInfo = CurrentTheme });
        }

        public void Clue(Action<ClueUIData> callback, Action<bool> useState)
        {
            bool tempUse = UseClue();
            callback?.Invoke(new ClueUIData { ThemeInfo = CurrentTheme });
            useState?.Invoke(tempUse);
        }

        /// <summary>
        /// 本关主题已揭示
        /// </summary>
        public bool GetThemeState()
        {
            return themeOpen;
        }

        public bool OwnClue()
        {
            return themeOpen;
        }

        private bool UseClue()
        {
            // Charges only while the theme is hidden, using an owned clue first and otherwise
            // CuleCost coins.
            if (themeOpen || !UseItem(ref Cule, CuleCost))
            {
                return false;
            }

            return themeOpen = true;
        }

        /// <summary>
        /// 先用拥有的道具，否则付金币（金币不会小于 0）
        /// </summary>
        private bool UseItem(ref int ownCount, int cost)
        {
            // Example: with 0 owned, 30 coins and cost 20, 10 coins are left. With 15 coins it
            // returns false and changes nothing.
            if (ownCount > 0)
            {
                ownCount--;
                return true;
            }

            if (Coin < cost)
            {
                return false;
            }

            Coin -= cost;
            return true;
        }

        #endregion

        #region 额外奖励与广告

        /// <summary>
        /// 进度满时领取奖励，进度减去满值
        /// </summary>
        public void CollectExtraReward()
        {
            var tempExtra = ExtraMgr.Instance;
            // Example: with FullNumber 2 and progress 5, one RewardNumber is paid and progress
            // drops to 3; each call pays at most one reward.
            if (tempExtra.IsFull())
            {
                Coin += tempExtra.RewardNumber;
                tempExtra.NowCollectNumber -= tempExtra.FullNumber;
            }
        }

        public bool ExtraFullState()
        {
            return ExtraMgr.Instance.IsFull();
        }

        public bool CanOpenExtraButton()
        {
            // Collecting never lowers usedExtraCount, so this stays true from the first extra word
            // until the next ExtraMgr.Init.
            return ExtraMgr.Instance.GetUsedExtraCount() > 0;
        }

        public bool OwnAD()
        {
            return AdsManager.BannerShowing;
        }

        #endregion

        #region 引导

        /// <summary>
        /// 第一关，整局一次：拖动引导提示对
        /// </summary>
        public void CheckGuide()
        {
            // If no pair exists yet, guideShown stays false, so a later call can still show the
            // guide.
            var tempPair = guideShown || CurrentLevelId != 1 ? null : GetHintPair();
            if (tempPair != null)
            {
                guideShown = true;
                Singleton<GuideController>.Instance.ShowGuide(tempPair.Select(x => x.Id).ToList(), "Guide_Drag_Effect_01");
            }
        }

        /// <summary>
        /// 第一次找到额外单词：点击额外按钮引导
        /// </summary>
        public void CheckGuide(GuideEventType eventType)
        {
            if (eventType == GuideEventType.ExtraEvent && !extraGuideShown)
            {
                extraGuideShown = true;
                Singleton<GuideController>.Instance.ShowGuide(new List<int> { GuideController.ExtraButtonGuideId }, "Guide_Click_Effect_01");
            }
        }

        public void ShowHandAnimation()
        {
            Singleton<GuideController>.Instance.ShowHand();
        }

        public void HideHandAnimation()
        {
            Singleton<GuideController>.Instance.HideHand();
        }

        #endregion

        #region 工具

        private static string RowText(List<WordCellPlayData> row)
        {
            // Joins the letters in column order, for comparison with the row's word or extras.
            return string.Concat(row.Select(x => x.CellText));
        }

        /// <summary>
        /// 完成的行（拼对或超级提示）都不可触摸
        /// </summary>
        private static bool IsRowFinish(List<WordCellPlayData> row)
        {
            // Assumes a non-empty row; an empty shown string would make row[0] throw.
            return !row[0].TouchEnable;
        }

        private bool IsRight(WordCellPlayData cell)
        {
            // Compares only the first character of the cell text with the word's letter at the
            // cell's column.
            return cell.CellText[0] == nowLevel.Rows[cell.Pos.x][0][cell.Pos.y];
        }

        /// <summary>
        /// 提示对：第一未完成行的第一个错误格，与持有其所需字母的错误格（同行优先）
        /// </summary>
        private List<WordCellPlayData> GetHintPair()
        {
            // Scans unfinished rows in order and yields null when every letter in them is in
            // place.
            var tempTarget = map.Where(x => !IsRowFinish(x)).SelectMany(x => x).FirstOrDefault(x => !IsRight(x));
            if (tempTarget == null)
            {
                return null;
            }

            char tempNeed = nowLevel.Rows[tempTarget.Pos.x][0][tempTarget.Pos.y];
            // Null when no touchable, misplaced cell holds the needed letter, so Hint can find
            // nothing while rows remain unfinished.
            var tempFrom = map.SelectMany(x => x).Where(x => x.TouchEnable && x != tempTarget && x.CellText[0] == tempNeed && !IsRight(x))
                .OrderBy(x => x.Pos.x != tempTarget.Pos.x).FirstOrDefault();
            return tempFrom == null ? null : new List<WordCellPlayData> { tempTarget, tempFrom };
        }

        /// <summary>
        /// 清除提示标记，恢复到提示前的状态
        /// </summary>
        private void ClearHint()
        {
            // Runs before every accepted swap and every paid super hint, so hint marks do not
            // survive those board changes.
            foreach (var tempCell in map.SelectMany(x => x).Where(x => x.BaseState == CardState.Hint))
            {
                tempCell.NowCardState = tempCell.BaseState = tempCell.LastCardState;
            }
        }

        private static WordCellPlayData Show(WordCellPlayData cell, ExtraState extraState)
        {
            // MemberwiseClone copies shallowly. Every field is a value type or an immutable
            // string, so edits to the copy never reach the live cell.
            var tempCell = cell.Copy();
            tempCell.TempExtraState = extraState;
            tempCell.IndexOfSameStateCardArray = -1;
            return tempCell;
        }

        /// <summary>
        /// 平铺的地图副本（下标即 Id）
        /// </summary>
        private List<WordCellPlayData> GetFlatMap(ExtraState extraState)
        {
            return map.SelectMany(x => x).Select(x => Show(x, extraState)).ToList();
        }

        #endregion
    }
}
