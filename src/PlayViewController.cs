/*
 * Drives the word-swap play screen: it builds a line object per row and a card object per cell
 * from the layout data that PlayController returns. It turns taps and drag-and-release gestures
 * into two-card swap requests, and applies each refreshed list of cell data back onto the cards
 * and lines with timed sound, particle and line effects. Selection and drag state (collectClickId,
 * tempEnterCardId, canCheckEnter, tempPointId, halfCardCtrl) is shared by the card callbacks and
 * reset together by CleanTempData. Init must run before anything that reads the controllers, and
 * RegistPlayUI must supply the window before the board is built. Input is gated by a single lock
 * flag set through LockTouce.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using BrivaRix.Common.Interface;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.Model;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using BrivaRix.CallaVikView.WordJumblePlaySDK;
using BrivaRix.UIFramework;
using SelbeRix.Ads.Scripts;
using UnityEngine;
using Random = UnityEngine.Random;

//驱动游戏UI

/// <summary>
/// 游戏界面控制中心
/// </summary>
public class PlayViewController : MonoSingleton<PlayViewController>, IPlayViewController
{
    /// <summary>
    /// Every card built by InitUI for the current level. All lookups by tempWordData.Id search this
    /// list, and it is emptied only in DestoryAll.
    /// </summary>
    private List<CardItemController> allCard = new List<CardItemController>();
    /// <summary>
    /// One line object per row, added in row order, so allLine[i] belongs to row i. RefreshUI(List)
    /// relies on this when it compares the loop index with a cell's Pos.x.
    /// </summary>
    private List<LineItemController> allLine = new List<LineItemController>();

    /// <summary>
    /// 收集所有被点击的id（最多只有两个）
    /// </summary>
    private List<int> collectClickId = new List<int>();

    #region 状态控制

    /// <summary>
    /// Changed only through LockTouce. While true, the tap, release, item and popup handlers ignore
    /// input, and GoHome refuses to leave.
    /// </summary>
    private bool nowLockState = false;

    #endregion

    #region 窗口对象存储

    /// <summary>
    /// 当前窗口对象
    /// </summary>
    private GameUI windowCtrl = null;

    #endregion

    /// <summary>
    /// 游戏实际控制对象
    /// </summary>
    private PlayController tempPlayController;

    /// <summary>
    /// The interface controller handles system tips and EndGame, and the concrete
    /// tempPlayController handles everything else. Both are set only in Init.
    /// </summary>
    private IPlayController tempPlayControllerNew;


    /// <summary>
    /// Maps a row index to the number of cells in that row. It feeds SetUI and the effect timings
    /// (cells × 0.1 + 0.4 s). Dictionary.Add throws on a duplicate key, so DestoryAll must clear
    /// this map before InitUI fills it again.
    /// </summary>
    private Dictionary<int, int> lineLengthLibrary = new Dictionary<int, int>();

    #region 释放状态数据

    //记录上次停留的位置
    private int tempEnterCardId = -1;

    #endregion

    #region 特殊状态数据

    /// <summary>
    /// A pooled copy of the first selected card, shown while dragging. AddHalfCard creates it and
    /// CleanTempData returns it to the pool.
    /// </summary>
    private CardItemController halfCardCtrl = null;

    #endregion

    #region 相关参数

    //ui层级
    private int BaseLayer = 200;

    #endregion

    #region 解题流程需要的变量

    #region 播放动画对象

    /// <summary>
    /// 所有的动态增加的物体对象
    /// </summary>
    private List<CardItemController> animationCardObj = new List<CardItemController>();

    #endregion

    /// <summary>
    /// 标记id 用于检查进入状态的标记点
    /// </summary>
    private int tempPointId = -1;

    /// <summary>
    /// 释放状态标记
    /// true 表示 已经释放成功或失败，需要等进入状态
    /// </summary>
    private bool canCheckEnter = false;

    #endregion

    #region Unity生命周期

    private void Start()
    {
    }

    void Update()
    {

    }
    
    

    #endregion

    #region 父类继承方法

    /// <summary>
    /// Both controllers must be set before GetUIData, InitAsync or any item handler runs, because
    /// all of them dereference tempPlayController.
    /// </summary>
    public void Init(IPlayController playController, PlayController gamePlayCtrl)
    {
        tempPlayControllerNew = playController;
        tempPlayController = gamePlayCtrl;
    }

    public void ShowPlayWindow()
    {
        // Builds the window description from a fresh GetUIData snapshot, so Init must already have
        // been called.
        var data = PlayViewManager.GetGameUIWindowData(GetUIData());
        HiUIManager.Instance.Show(data);
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    internal void PlayNext()
    {
        // Clears the old board and loads the current level again. InitAsync calls DestoryAll
        // again, which then finds empty lists and does nothing extra.
        DestoryAll();
        InitAsync();
    }

    /// <summary>
    /// 注册UI到管理类
    /// </summary>
    /// <param name="playUI"></param>
    public void RegistPlayUI(GameUI playUI)
    {
        // The window must be stored first, because SetBaseLayer and the board rebuild in PlayNext
        // both read windowCtrl.
        windowCtrl = playUI;
        SetBaseLayer();
        PlayNext();
    }

    /// <summary>
    /// 获取UI对应的数据
    /// </summary>
    /// <returns></returns>
    public GameMainUIData GetUIData()
    {
        // Each *Show flag compares the highest reached level with its unlock level. For example,
        // with OpenHintLevel 5 and maxLevelId 4, HintShow is false. TopSafeArea is the pixel gap
        // above the safe area: Screen.height 2400 with safeArea.yMax 2320 gives 80.
        var tempData = new GameMainUIData
        {
            Gold = tempPlayController.Coin,
            LevelId = tempPlayController.CurrentLevelId,
            ThemeOpen = false,
            ThemeInfo = tempPlayController.CurrentTheme,
            ClueCost = tempPlayController.CuleCost,
            OwnClueNum = tempPlayController.Cule,
            ClueShow = tempPlayController.maxLevelId >= Singleton<InitDataController>.Instance.OpenClueLevel,
            HintCost = tempPlayController.HintCost,
            OwnHintNum = tempPlayController.HintCount,
            HintShow = tempPlayController.maxLevelId >= Singleton<InitDataController>.Instance.OpenHintLevel,
            SuperHintCost = tempPlayController.SuperHintCost,
            OwnSuperHintNum = tempPlayController.SuperHintCount,
            SuperHintShow = tempPlayController.maxLevelId >= Singleton<InitDataController>.Instance.OpenSuperHintLevel,
            BannerAdPosType = tempPlayController.BannerType,
            BannerHeight = tempPlayController.bannerHeight,
            TopSafeArea = (int) (Screen.height - Screen.safeArea.yMax),
            BgResourcesId = tempPlayController.GetBgResourcesId(),
            ExtraShow = tempPlayController.CanOpenExtraButton()
        };
        // ExtraState has only two outcomes here: Full when the controller reports the extra store
        // as full, otherwise None.
        if (tempPlayController.ExtraFullState())
        {
            tempData.ExtraState = ExtraStateType.Full;
        }
        else
        {
            tempData.ExtraState = ExtraStateType.None;
        }

        return tempData;
    }

    /// <summary>
    /// 判断是否拥有某元素
    /// </summary>
    /// <returns></returns>
    public bool OwnAD()
    {
        return tempPlayController.OwnAD();
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void Close()
    {
        // Closes only a window that exists and is active, rebuilding the same window description
        // that ShowPlayWindow used.
        if (windowCtrl != null && windowCtrl.gameObject != null && windowCtrl.gameObject.activeSelf)
        {
            var windowData = PlayViewManager.GetGameUIWindowData(GetUIData());
            HiUIManager.Instance.Close(windowData);
        }
    }


    /// <summary>
    /// 请求系统弹窗
    /// </summary>
    /// <param name="targetName"></param>
    internal void RequestSystemTip(string targetName)
    {
        // Names passed through here in this class are "LevelCompleteUI", "ExtraUI" and "ClueUI".
        tempPlayControllerNew.RequestSystemTip(targetName);
    }

    /// <summary>
    /// 开始解题完成的动画
    /// </summary>
    public void PlayCompleted()
    {
        //第一步 隐藏玩法ui
        LockTouce(true);
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(true);
        }

        // The window animates every card off screen, and the level-complete tip is requested only
        // from the animation's completion callback.
        windowCtrl.PlayUIMoveAnimation(() => { RequestSystemTip("LevelCompleteUI"); }, allCard);
    }

    /// <summary>
    /// 返回主页面
    /// </summary>
    public void GoHome()
    {
        // Leaving is blocked while input is locked, for example during a swap, super-hint or
        // completion sequence.
        if (PlayViewController.Instance.GetLockState() == true)
        {
            return;
        }

        tempPlayControllerNew.EndGame();
    }

    #endregion

    #region 供外部调用的接口方法

    #region 玩法

    /// <summary>
    /// 开始玩家的游戏玩法
    /// </summary>
    public void InitAsync()
    {
        // Order matters: unlock, clear the old objects, load the level, then request the layout
        // with InitUI as the callback, then check the guide. Despite its name this method is
        // synchronous. The board appears whenever the controller invokes InitUI.
        LockTouce(false);
        DestoryAll();
        tempPlayController.LoadLevel();
        tempPlayController.GetGameLayoutData(
            //根据地图生成物体
            InitUI);
        tempPlayController.CheckGuide();
    }


    /// <summary>
    /// 锁住操作
    /// </summary>
    /// <param name="isLock"></param>
    public void LockTouce(bool isLock)
    {
        // One call sets three things: the flag, the window menu lock, and the mini turntable's
        // touch state, which is the inverse of the lock.
        nowLockState = isLock;
        if (windowCtrl != null)
        {
            windowCtrl.LockMenu(isLock);
        }

        SetTurntableTouchState(!isLock);
    }

    /// <summary>
    /// 获取当前锁状态
    /// </summary>
    /// <returns></returns>
    public bool GetLockState()
    {
        return nowLockState;
    }

    public void Pause()
    {
    }


    /// <summary>
    /// 返回属性特有的数据
    /// </summary>
    public bool GetThemeState()
    {
        return tempPlayController.GetThemeState();
    }

    #endregion

    #region 道具

    #region 线索

    /// <summary>
    /// 判断是否拥有该道具
    /// </summary>
    /// <returns></returns>
    public bool OwnClue()
    {
        return tempPlayController.OwnClue();
    }

    /// <summary>
    /// 点击线索代码
    /// </summary>
    public void OnClickClueAsync(bool isRV)
    {
        // Locks first. For a rewarded use (isRV), a 2-second timer unlocks no matter what the
        // controller does. Otherwise the unlock comes from ShowClue when Clue invokes it.
        if (nowLockState == false)
        {
            LockTouce(true);
            if (isRV == true)
            {
                MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(2,
                () => { LockTouce(false);});
            }
            tempPlayController.Clue(ShowClue, isRV);
        }
    }

    /// <summary>
    /// When locked, reports failure to the caller, but only if the delegate has a Target. A
    /// delegate bound to a static method has a null Target and is never called back here.
    /// </summary>
    public void OnClickClueAsync(Action<bool> UseState)
    {
        if (nowLockState == false)
        {
            LockTouce(true);
            tempPlayController.Clue(ShowClue, UseState);
        }
        else
        {
            if (UseState != null && UseState.Target != null)
            {
                UseState(false);
            }
        }
    }

    #endregion

    #region 提示

    /// <summary>
    /// 点击提示代码
    /// </summary>
    public void OnClickHint()
    {
        // Unlike clue and super hint, no lock is taken. The RefreshUI overload bound here is
        // chosen by the delegate type that Hint expects.
        if (nowLockState == false)
        {
            tempPlayController.Hint(RefreshUI);
        }
    }

    public void OnClickHint(Action<bool> UseState)
    {
        if (nowLockState == false)
        {
            tempPlayController.Hint(RefreshUI, UseState);
        }
        else
        {
            if (UseState != null && UseState.Target != null)
            {
                UseState(false);
            }
        }
    }

    #endregion

    #region 超级提示

    /// <summary>
    /// 点击超级提示
    /// </summary>
    public void OnClickSuper()
    {
        if (nowLockState == false)
        {
            // The lock is released later by the timer in RefreshUI(SuperHintUIData), after the
            // longest card animation.
            LockTouce(true);
            tempPlayController.SuperHint(RefreshUI);
        }
    }

    public void OnClickSuper(Action<bool> UseState)
    {
        if (nowLockState == false)
        {
            LockTouce(true);
            tempPlayController.SuperHint(RefreshUI, UseState);
        }
        else
        {
            // Same Target check as the clue overload: callers without a delegate target get no
            // false callback.
            if (UseState != null && UseState.Target != null)
            {
                UseState(false);
            }
        }
    }

    #endregion

    #region 额外奖励

    public void CollectExtra()
    {
        // Plays the sound, lets the controller grant the reward, then pushes the new coin and
        // extra values to the panel.
        Singleton<PlayViewAudioController>.Instance.PlayExtraCollectAudio();
        tempPlayController.CollectExtraReward();
        RefreshUI();
    }

    /// <summary>
    /// 显示额外奖励
    /// </summary>
    public void ShowExtraUI()
    {
        // Also called from the extra-collect effect in RefreshUI(List). If input is locked at that
        // moment, for example because the level just finished, the popup is skipped.
        if (nowLockState == false)
        {
            Singleton<PlayViewAudioController>.Instance.PlayClickAudio();
            //获取额外奖励信息
            RequestSystemTip("ExtraUI");
        }
    }

    /// <summary>
    /// 显示线索奖励
    /// </summary>
    public void ShowClueUI()
    {
        if (nowLockState == false)
        {
            Singleton<PlayViewAudioController>.Instance.PlayClickAudio();
            RequestSystemTip("ClueUI");
        }
    }

    #endregion
    #endregion

    #region 主动刷新

    public void RefreshUI()
    {
        // Pushes a full fresh snapshot to the window. It needs windowCtrl to be registered.
        windowCtrl.UIDataChanged(GetUIData());
    }

    public void RefreshUI(string showThemeInfo, bool showClueAnim)
    {
        var tempData = GetUIData();
        // Same snapshot as RefreshUI(), but the theme text and clue animation flag are overridden
        // for the clue result.
        tempData.ThemeInfo = showThemeInfo;
        tempData.ShowClueAnimation = showClueAnim;
        windowCtrl.UIDataChanged(tempData);
    }

    #endregion
    #endregion

    #region 私有基础方法

    #region 初始化UI

    /// <summary>
    /// Builds the board from the layout map: for each row, one line object and then one card per
    /// cell. Every card is wired to this class's input callbacks. If the loaded level is already
    /// finished, the board is locked and the completion sequence starts at once.
    /// </summary>
    private void InitUI(LayoutUIData tempLayoutUEData)
    {
        RefreshUI();
        //获取到数据后生成对应物品
        List<List<WordCellPlayData>> data = tempLayoutUEData.Map;
        windowCtrl.SetThemeInfo(tempLayoutUEData.ThemeInfo, false);
        // Cards go under one shared card parent, not under their line object. The row length and
        // the row count are passed to both line and card Init.
        for (int i = 0, iMax = data.Count; i < iMax; i++)
        {
            //第一层循环的时候要实例化父物体
            GameObject tempLineObj =
                UnityEngine.Object.Instantiate(Resources.Load("UIPrefabs/Item/LineItem", typeof(GameObject)) as GameObject);
            tempLineObj.transform.SetParent(windowCtrl.GetLineParent());
            tempLineObj.transform.localPosition = Vector3.zero;
            tempLineObj.transform.localScale = Vector3.one;
            LineItemController lineChild = tempLineObj.GetComponent<LineItemController>();
            lineChild.Init(i, data[i].Count, iMax);
            allLine.Add(tempLineObj.GetComponent<LineItemController>());

            // Row i's length is recorded before its cards are built. Later refreshes look it up by
            // Pos.x.
            lineLengthLibrary.Add(i, data[i].Count);
            //数据有多行
            List<WordCellPlayData> tempLine = data[i];
            int tempLineLength = data[i].Count;
            for (int ii = 0, iiMax = tempLineLength; ii < iiMax; ii++)
            {
                GameObject tempCardObj =
                    UnityEngine.Object.Instantiate(Resources.Load("UIPrefabs/Item/WordItem", typeof(GameObject)) as GameObject);
                tempCardObj.transform.SetParent(windowCtrl.GetCardParent());
                tempCardObj.transform.localPosition = Vector3.zero;
                tempCardObj.transform.localScale = Vector3.one;
                CardItemController child = tempCardObj.GetComponent<CardItemController>();
                // Routes card input back here: enter-lock queries go to NowCanCheckEnter, drag
                // start goes to SetEnterState, hover goes to OnCardEnter/OnCardExit, release goes
                // to OnCardUpCheckResult, and taps go to OnCardClick.
                ViewToCellMessage viewToCellMessage = new ViewToCellMessage
                {
                    CheckEnterLock = NowCanCheckEnter,
                    ClickCallback = OnCardClick,
                    CheckResultCallback = OnCardUpCheckResult,
                    EnterCallback = OnCardEnter,
                    ExitCallback = OnCardExit,
                    OpenEnterLock = SetEnterState
                };
                child.Init(tempLine[ii], viewToCellMessage, tempLineLength, iMax);
                allCard.Add(child);
            }
        }

        // Covers reopening a level whose state is already finished: input and menu are locked, the
        // turntable is hidden, and completion plays without waiting for line effects.
        if (tempPlayController.GetGameState() == GameStateType.Finsih)
        {
            Debug.Log("游戏结束了 Init");
            LockTouce(true);
            if (windowCtrl != null)
            {
                windowCtrl.LockMenu(true);
            }

            HideTurnTable();
            PlayCompleted();
        }
    }

    #endregion

    /// <summary>
    /// 刷新
    /// </summary>
    public async void Refresh()
    {
        // The RefreshUI overload passed here is selected by the callback type
        // GetGameLayoutRefreshData takes.
        await tempPlayController.GetGameLayoutRefreshData(RefreshUI);
    }

    #region 卡牌显示状态刷新

    /// <summary>
    /// A null result is ignored. When State is true the swap was applied: the new map is drawn, and
    /// a positive combo spawns a particle named with a two-digit number (combo 3 gives
    /// "PlayEffect_Combo_03") for 2 seconds. When State is false, the extra-word map is drawn
    /// instead.
    /// </summary>
    private void RefreshUI(UseKeyUIData tempData)
    {
        if (tempData != null)
        {
            if (tempData.State == true)
            {
                RefreshUI(tempData.Map);
                int tempCombo = tempPlayController.GetCombo();
                if (tempCombo > 0)
                {
                    Singleton<PlayViewEffectController>.Instance.AddParticle(windowCtrl.GetComboParent(),
                        "PlayEffect_Combo_" + tempCombo.ToString("00"), 2);
                }
            }
            else
            {
                RefreshUI(tempData.ExtraInfo.Map);
            }
        }
    }

    private void RefreshUI(HintUIData tempData)
    {
        if (tempData != null)
        {
            // The hint sound plays before the map is applied. Null data does nothing and plays no
            // sound.
            Singleton<PlayViewAudioController>.Instance.PlayHintAudio();
            RefreshUI(tempData.Map);
        }
    }

    private void RefreshUI(SuperHintUIData tempData)
    {
        if (tempData != null)
        {
            // The wait is the largest IndexOfSameStateCardArray among TurnToTemp cells, plus one,
            // times 0.6 s. For example, a largest index of 2 gives 3 × 0.6 = 1.8 s before
            // unlocking. With no such cell it is 1 × 0.6 = 0.6 s.
            int temMaxWaitStep = 0;
            for (int i = 0, iMax = tempData.Map.Count; i < iMax; i++)
            {
                WordCellPlayData tempCellData = tempData.Map[i];
                if (tempCellData != null)
                {
                    if (tempCellData.NowCardState == CardState.TurnToTemp)
                    {
                        //找到等待最大的步数
                        if (temMaxWaitStep < tempCellData.IndexOfSameStateCardArray)
                        {
                            temMaxWaitStep = tempCellData.IndexOfSameStateCardArray;
                        }
                    }
                }
            }

            RefreshUI(tempData.Map);
            //最大值+1或者不需要派遣
            temMaxWaitStep++;
            //每一步消耗的时间
            float waitTime = 0.4f + 0.1f + 0.1f;
            float maxWatiTime = waitTime * temMaxWaitStep;
            //增加时间戳,等待操作
            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(maxWatiTime,
                () => { LockTouce(false); });
        }
    }

    /// <summary>
    /// This is the shared drawing path for every refresh. Drag state is reset, the panel refreshed,
    /// and parked cards restored. Each cell's state then decides which rows are temp, extra or
    /// finished. Line effects are set and their longest duration is measured so that completion
    /// waits for it.
    /// </summary>
    private void RefreshUI(List<WordCellPlayData> data)
    {
        //数据无效的情况下需要处理的
        CleanTempData();
        //正常情况下可以输出最新卡牌信息了
        RefreshUI();
        //将已经失效的卡牌进行移动
        if (windowCtrl.GetHideParent().childCount > 0)
        {
            // Walks backwards because SetParent removes the child from the hide parent and shifts
            // the later indices. A forward loop would skip every other card.
            for (int i = windowCtrl.GetHideParent().childCount - 1; i >= 0; i--)
            {
                Transform tempChild = windowCtrl.GetHideParent().GetChild(i);
                tempChild.SetParent(windowCtrl.GetCardParent());
            }

            windowCtrl.GetHideParent().gameObject.SetAct(false);
        }

        //额外奖励的行
        List<int> extraLine = new List<int>();
        //临时行信息
        List<int> tempLine = new List<int>();
        //完成行信息
        List<int> finishLine = new List<int>();
        // Assumes every cell Id in data matches a card in allCard. Find returns null for an
        // unknown Id, and the card is used without a check.
        for (int i = 0, iMax = data.Count; i < iMax; i++)
        {
            WordCellPlayData temp = data[i];
            CardItemController tempCardItemController = allCard.Find(x => x.tempWordData.Id == temp.Id);
            bool isExtraState = false;
            switch (temp.TempExtraState)
            {
                case ExtraState.None:
                    break;
                // Any temp cell marks its whole row (Pos.x) once for the temp line style.
                case ExtraState.Temp:
                    if (tempLine.Contains(temp.Pos.x) == false)
                    {
                        tempLine.Add(temp.Pos.x);
                    }

                    break;
                // An extra cell sends a flying copy toward the extra area. One second later the
                // real card returns to its temp look, and the NowCardState switch below is skipped
                // for it.
                case ExtraState.Extra:
                    isExtraState = true;
                    if (extraLine.Contains(temp.Pos.x) == false)
                    {
                        extraLine.Add(temp.Pos.x);
                    }

                    //为了防止直接播放动画覆盖图片显示 增加延时，让其他动画都播放，当前落下时播放动画
                    temp.NowCardState = CardState.Extra;
                    AddExtra(temp);
                    MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(1,
                        () => { tempCardItemController.RefreshToTempState(); });
                    break;
                default:
                    break;
            }

            if (isExtraState == false)
            {
                switch (temp.NowCardState)
                {
                    // Timed-out cards are parked under the hide parent, which is activated. The
                    // next refresh moves them back under the card parent before drawing.
                    case CardState.TimeOutTop:
                    case CardState.TimeOut:
                        tempCardItemController.transform.SetParent(windowCtrl.GetHideParent());
                        windowCtrl.GetHideParent().gameObject.SetAct(true);
                        break;
                    case CardState.QuickSell:
                        //如果改行卡牌行号等于数字，那么记录该行
                        if (temp.IndexOfSameStateCardArray != -1)
                        {
                            if (finishLine.Contains(temp.Pos.x) == false)
                            {
                                finishLine.Add(temp.Pos.x);
                            }
                        }

                        break;
                    default:
                        break;
                }
            }

            // Every cell is redrawn with its row length. It passes false as the last argument,
            // while the tap swap path passes true.
            tempCardItemController.SetUI(temp, lineLengthLibrary[temp.Pos.x], false);
        }

        if (finishLine.Count > 0)
        {
            // One success sound plays, however many rows finished.
            Singleton<PlayViewAudioController>.Instance.PlayCardChooseSuccessAudio();
        }

        if (extraLine.Count > 0)
        {
            Singleton<PlayViewAudioController>.Instance.PlayExtraShowAudio();
            windowCtrl.ShowExtraCollectEffect(() =>
            {
                // The popup opens only when ExtraMgr's used count equals the number of rows that
                // turned extra in this refresh. The extra guide event is checked 0.9 s after that.
                if (ExtraMgr.Instance.GetUsedExtraCount() == extraLine.Count)
                {
                    ShowExtraUI();
                    //播放额外奖励获得动画，在获得动画完成之后再显示额外奖励弹出窗口
                    //获取额外奖励信息
                    MonoSingleton<TimeUpdateMgr>.Instance.
                        AddWaitSecondToPlay(0.9f, 
                    () => 
                    {
                        tempPlayController.CheckGuide(GuideEventType.ExtraEvent);
                    });
                }
            });
        }

        // The value carries over between rows. Because maxStateTime only takes larger values, a
        // normal row leaves the maximum unchanged.
        float tempForRefreshTime = 0;
        //刷新结果特效时间
        float maxStateTime = 0;

        for (int i = 0, iMax = allLine.Count; i < iMax; i++)
        {
            LineItemController lineItemController = allLine[i];
            if (extraLine.Contains(i))
            {
                // An extra row hides its effect after cells × 0.1 + 0.4 s and counts 0.8 s more
                // toward completion. A 5-cell row hides at 0.9 s and counts 1.7 s.
                lineItemController.ShowExtraState();
                MonoSingleton<TimeUpdateMgr>.Instance.
                    AddWaitSecondToPlay(lineLengthLibrary[i] * 0.1f + 0.4f,
                    () =>
                {
                    lineItemController.HideExtraState();
                });
                tempForRefreshTime = lineLengthLibrary[i] * 0.1f + 0.4f + 0.8f;
            }
            else if (tempLine.Contains(i))
            {
                lineItemController.SetExtraState();
                // Temp rows have no timed hide and count 0.8 s toward the completion delay.
                tempForRefreshTime = 0.8f;
            }
            else if (finishLine.Contains(i))
            {
                // Finished rows use the same timing as extra rows. A 4-cell row hides at 0.8 s and
                // delays completion by 1.6 s.
                lineItemController.ShowFinishState();
                MonoSingleton<TimeUpdateMgr>.Instance.
                    AddWaitSecondToPlay(lineLengthLibrary[i] * 0.1f + 0.4f,
                    () =>
                {
                    lineItemController.HideFinishState();
                });
                tempForRefreshTime = lineLengthLibrary[i] * 0.1f + 0.4f + 0.8f;
            }
            else
            {
                lineItemController.SetNormalState();
            }

            if (tempForRefreshTime > maxStateTime)
            {
                maxStateTime = tempForRefreshTime;
            }
        }

        // After the winning swap, input is locked at once. PlayCompleted waits for the longest
        // line effect measured above.
        if (tempPlayController.GetGameState() == GameStateType.Finsih)
        {
            Debug.Log("游戏结束了 Refresh" + maxStateTime);
            LockTouce(true);
            if (windowCtrl != null)
            {
                windowCtrl.LockMenu(true);
            }

            HideTurnTable();
            MonoSingleton<TimeUpdateMgr>.Instance.AddWaitSecondToPlay(maxStateTime, PlayCompleted);
        }
    }

    private void ShowClue(ClueUIData data)
    {
        //面板刷新
        RefreshUI(data.ThemeInfo, tempPlayController.GetThemeState());
        // This unlock balances the LockTouce(true) in both OnClickClueAsync overloads.
        LockTouce(false);
    }

    #endregion

    #region 供部分私有方法调用的小零件方法

    /// <summary>
    /// 设置基础层级
    /// </summary>
    private void SetBaseLayer()
    {
        //设置层级
        if (windowCtrl != null)
        {
            // Takes the window's base layer, replacing the default of 200.
            BaseLayer = windowCtrl.GetBaseLayer();
        }
    }

    #endregion

    #region 排列动画接口

    /// <summary>
    /// 显示额外卡牌效果
    /// 挪到面板上来，更复杂的业务在controller中会有点纠缠
    /// </summary>
    private void AddExtra(WordCellPlayData data)
    {
        //实例化
        GameObject cardObj = GameObjectPoolManager.GetObj("UIPrefabs/Item/WordItem");
        // The flying copy comes from the pool and is tracked in animationCardObj so DestoryAll can
        // remove it. It gets an empty message, so it has no input callbacks.
        cardObj.transform.SetParent(windowCtrl.GetCardParent());
        cardObj.transform.localPosition = Vector3.zero;
        cardObj.transform.localScale = Vector3.one;
        CardItemController cardItem = cardObj.GetComponent<CardItemController>();
        animationCardObj.Add(cardItem);
        ViewToCellMessage viewToCellMessage = new ViewToCellMessage();
        // The copy keeps the extra card's move from sharing a data object with the board card.
        WordCellPlayData newData = data.Copy();
        cardItem.Init(newData, viewToCellMessage, lineLengthLibrary[data.Pos.x], allLine.Count);
        // SetMove starts the copy toward the world position of the extra area.
        cardItem.SetMove(windowCtrl.GetExtraParent().position);
    }

    private void AddHalfCard(WordCellPlayData data)
    {
        //实例化
        GameObject cardObj = GameObjectPoolManager.GetObj("UIPrefabs/Item/WordItem");
        cardObj.transform.SetParent(windowCtrl.GetCardParent());
        cardObj.transform.localPosition = Vector3.zero;
        cardObj.transform.localScale = Vector3.one;
        //重要：将次物体设置首位
        cardObj.transform.SetAsFirstSibling();
        halfCardCtrl = cardObj.GetComponent<CardItemController>();
        ViewToCellMessage viewToCellMessage = new ViewToCellMessage();
        //避免上下关联，数据改变
        WordCellPlayData newData = data.Copy();
        // Built from a copy, so showing hovered text on it does not change the selected card's
        // data.
        halfCardCtrl.InitForHalf(newData, viewToCellMessage, lineLengthLibrary[newData.Pos.x], allLine.Count);
    }

    private void SetHalfShowInfo(string info)
    {
        if (halfCardCtrl != null)
        {
            // Empty text hides the drag card. Any other text shows it with that text.
            if (string.IsNullOrEmpty(info) == true)
            {
                halfCardCtrl.gameObject.SetAct(false);
            }
            else
            {
                halfCardCtrl.gameObject.SetAct(true);
                halfCardCtrl.SetHalfCard(info);
            }
        }
    }

    #endregion

    #region Card 物品回调事件

    /// <summary>
    /// 收集物品点击事件
    /// </summary>
    /// <param name="id"></param>
    private async void OnCardClick(int id)
    {
        if (nowLockState == false)
        {
            // First tap: select the card and hide the guide hand.
            if (collectClickId.Count == 0)
            {
                collectClickId.Add(id);
                allCard.Find(x => x.tempWordData.Id == id).SetChoose();
                HideHandAnimation();
            }
            else
            {
                //收集其中两个物品等待交换
                if (collectClickId[0] == id)
                {
                    //点击相同，自动失效
                    allCard.Find(x => x.tempWordData.Id == id).RefreshToTempState(ShowHandAnimation);
                    collectClickId.Clear();
                    return;
                }
                else
                {
                    collectClickId.Add(id);
                    allCard.Find(x => x.tempWordData.Id == id).SetChoose();
                }
            }


            // Two different cards are chosen. Their Ids are swapped on screen first, then the
            // request is sent.
            if (collectClickId.Count == 2)
            {
                //显示数据层交换
                ChangeChoose();
                // The ids are copied because CleanTempData clears collectClickId before UseKey
                // runs.
                List<int> useClick = new List<int>();
                for (int i = 0; i < collectClickId.Count; i++)
                {
                    useClick.Add(collectClickId[i]);
                }

                CleanTempData();
                await tempPlayController.UseKey(useClick, RefreshUI);
            }
        }
    }

    private async void OnCardUpCheckResult()
    {
        if (nowLockState == false)
        {
            // A swap on release needs three things: exactly one selected card, a hovered card, and
            // a hovered card that differs from the selected one.
            if (tempEnterCardId != -1 && collectClickId.Count == 1 && tempEnterCardId != collectClickId[0])
            {
                //表示交换
                collectClickId.Add(tempEnterCardId);
                // The drag path redraws with false as the last SetUI argument, where the tap path
                // uses true.
                ChangeChoose(false);
                //需要把交换操作传递到外面
                List<int> useClick = new List<int>();
                for (int i = 0; i < collectClickId.Count; i++)
                {
                    useClick.Add(collectClickId[i]);
                }

                CleanTempData();
                //执行完成会调用返回界面数据交换后的数据
                await tempPlayController.UseKey(useClick, RefreshUI);
            }
            else
            {
                // No swap: the hovered card, if any, resets, and so does a single selected card,
                // which also brings back the guide hand.
                var tempItem = allCard.Find(x => x.tempWordData.Id == tempEnterCardId);
                if (tempItem != null)
                {
                    tempItem.RefreshToTempState();
                }

                if (collectClickId.Count == 1)
                {
                    //让之前的选中失效
                    tempItem = allCard.Find(x => x.tempWordData.Id == collectClickId[0]);
                    if (tempItem != null)
                    {
                        tempItem.RefreshToTempState(ShowHandAnimation);
                    }
                }

                CleanTempData();
            }
        }
    }

    private void ChangeChoose(bool now = true)
    {
        // Needs two selected ids that both match cards. Card1 is moved to the last sibling after
        // card2, so it draws on top.
        CardItemController tempCard1 = allCard.Find(x => x.tempWordData.Id == collectClickId[0]);
        CardItemController tempCard2 = allCard.Find(x => x.tempWordData.Id == collectClickId[1]);
        tempCard2.transform.SetAsLastSibling();
        tempCard1.transform.SetAsLastSibling();
        WordCellPlayData tempData1 = tempCard1.tempWordData;
        WordCellPlayData tempData2 = tempCard2.tempWordData;
        // Only the Id fields swap, and each card keeps its Pos. Later lookups by Id therefore find
        // the other card object. For example, cards with Ids 3 and 7 now hold 7 and 3.
        int tempId = tempData1.Id;
        tempData1.Id = tempData2.Id;
        tempData2.Id = tempId;
        tempCard1.SetUI(tempData1, lineLengthLibrary[tempData1.Pos.x], now);
        tempCard2.SetUI(tempData2, lineLengthLibrary[tempData2.Pos.x], now);
    }

    /// <summary>
    /// 以提供外部需求的回调函数
    /// </summary>
    /// <returns></returns>
    private bool NowCanCheckEnter()
    {
        // SetEnterState sets this to true, and CleanTempData sets it back to false.
        return canCheckEnter;
    }

    /// <summary>
    /// 允许可以处理进入检查
    /// </summary>
    /// <param name="pointId">每个物体进入某个范围的时候都会自动生成一个id</param>
    /// 这里要核对的原因是同时点击同一个物体，会启动多次点击
    private void SetEnterState(int pointId)
    {
        // Drag tracking starts only when a card is selected. The latest pointId replaces any
        // earlier one, and the drag copy is built from the first selected card.
        if (collectClickId.Count > 0)
        {
            tempPointId = pointId;
            canCheckEnter = true;
            AddHalfCard(allCard.Find(x => x.tempWordData.Id == collectClickId[0]).tempWordData);
            HideHandAnimation();
        }
    }

    private void OnCardEnter(int id, int pointId)
    {
        //如果两个id对不上则退出进程
        if (pointId != tempPointId)
        {
            return;
        }

        // Records the hovered card, highlights it, raises it, and shows its text on the drag card.
        tempEnterCardId = id;
        CardItemController temp = allCard.Find(x => x.tempWordData.Id == id);
        if (temp != null)
        {
            temp.SetChoose();
            //设置置顶
            temp.MakeMoveUp();
            SetHalfShowInfo(temp.tempWordData.CellText);
        }
    }

    private void OnCardExit(int id)
    {
        // Only leaving the card that is currently recorded clears the hover, so a late exit from
        // an earlier card cannot erase a newer one.
        if (tempEnterCardId == id)
        {
            tempEnterCardId = -1;
            SetHalfShowInfo(string.Empty);
        }
    }
    #endregion

    #region 引导方面

    /// <summary>
    /// 获取需要提升池级别的卡牌对象
    /// </summary>
    /// <returns></returns>
    public List<GuideCellController> GetMoveLayerCard()
    {
        // The overload without ids always returns an empty list.
        var tempListAll = new List<GuideCellController>();
        return tempListAll;
    }

    /// <summary>
    /// 获取需要提升池级别的卡牌对象
    /// </summary>
    /// <returns></returns>
    public List<GuideCellController> GetMoveLayerCard(List<int> idList)
    {
        var tempListAll = new List<GuideCellController>();
        for (int i = 0, iMax = idList.Count; i < iMax; i++)
        {
            // Cards are matched by guide id. Ids that match no card are skipped, so the result can
            // be shorter than idList.
            CardItemController tempcontroller = allCard.Find(x => x.tempGuideCellController.GuideId == idList[i]);
            if (tempcontroller != null)
            {
                tempListAll.Add(tempcontroller.tempGuideCellController);
            }
        }

        return tempListAll;
    }


    #endregion

    #region 特效或动画

    /// <summary>
    /// 显示手指动画
    /// </summary>
    public void ShowHandAnimation()
    {
        tempPlayController.ShowHandAnimation();
    }

    /// <summary>
    /// 隐藏手指动画
    /// </summary>
    public void HideHandAnimation()
    {
        tempPlayController.HideHandAnimation();
    }

    #endregion

    #region 迷你幸运转盘

    public void ShowTurnTable()
    {
        if (windowCtrl != null)
        {
            // Each turntable method does nothing when there is no window or no turntable.
            var table = windowCtrl.GetMiniTurntableCtrl();
            if (table != null)
            {
                table.ReActivation();
            }
        }
    }

    public void HideTurnTable()
    {
        if (windowCtrl != null)
        {
            var table = windowCtrl.GetMiniTurntableCtrl();
            if (table != null && table.gameObject != null)
            {
                table.Hide();
            }
        }
    }

    private void SetTurntableTouchState(bool state)
    {
        if (windowCtrl != null)
        {
            var table = windowCtrl.GetMiniTurntableCtrl();
            if (table != null)
            {
                // Receives the inverse of the lock flag from LockTouce.
                table.SetCanTouchState(state);
            }
        }
    }

    #endregion

    #region 数据部分

    /// <summary>
    /// 清理临时数据
    /// </summary>
    private void CleanTempData()
    {
        // Resets both the tap and drag selection. The drag copy goes back to the pool and the
        // reference is cleared, so the next drag builds a new one.
        collectClickId.Clear();
        tempEnterCardId = -1;
        canCheckEnter = false;
        if (halfCardCtrl != null)
        {
            halfCardCtrl.Recycle();
            GameObjectPoolManager.Recycle(halfCardCtrl.gameObject);
            halfCardCtrl = null;
        }
    }

    /// <summary>
    /// 销毁所有对象
    /// </summary>
    private void DestoryAll()
    {
        // Board cards and lines are always recycled and destroyed. Flying extra copies are
        // destroyed only while still shown (CardShow).
        for (int i = 0, iMax = allCard.Count; i < iMax; i++)
        {
            allCard[i].Recycle();
            UnityEngine.Object.Destroy(allCard[i].gameObject);
        }

        for (int i = 0, iMax = allLine.Count; i < iMax; i++)
        {
            allLine[i].Recycle();
            UnityEngine.Object.Destroy(allLine[i].gameObject);
        }

        for (int i = 0, iMax = animationCardObj.Count; i < iMax; i++)
        {
            CardItemController cardItem = animationCardObj[i];
            if (cardItem != null && cardItem.gameObject != null && cardItem.CardShow == true)
            {
                cardItem.Recycle();
                UnityEngine.Object.Destroy(cardItem.gameObject);
            }
        }

        // The map of row lengths must be emptied here, because InitUI adds every row again with
        // Dictionary.Add.
        allCard.Clear();
        allLine.Clear();
        animationCardObj.Clear();
        lineLengthLibrary.Clear();
        CleanTempData();
    }

    #endregion

    #region 对外接口

    public TopTipsUI GetTopTipsUI()
    {
        // Without a registered window, the TopTipsUI singleton is returned instead.
        if (windowCtrl != null)
        {
            return windowCtrl.GetTopTipsUI();
        }

        return TopTipsUI.Instance;
    }

    #endregion

    #endregion
    
    
}
