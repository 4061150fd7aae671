/*
 * Checks card swaps in two ways. The UI tests drive the running game with tap, drag and wait
 * commands. The rule tests call UseKey directly on a new PlayController. UseKey returns the new
 * map, or the unchanged map in ExtraInfo when a swap is refused. Each test starts from level 1's
 * TCAOGD board.
 */
using System.Collections.Generic;
using System.Linq;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Xunit;

public class SwapTests
{
    [Fact]
    public void TapTwoCards_SwapsLetters_AndTappingOneTwiceCancels()
    {
        Player player = TestGame.Start();
        player.Swap(0, 1);
        Assert.Equal("CTAOGD", player.Letters(6));

        // A move started while a return move runs keeps the card's state.
        CardState tempState = player.Card(2).tempWordData.NowCardState;
        player.Card(2).ResetMove();
        player.Card(2).ResetMove();
        // No wait separates these calls, so the move up starts while both return moves still run.
        player.Card(2).MakeMoveUp();
        player.Run("wait 0.5");
        Assert.Equal(tempState, player.Card(2).tempWordData.NowCardState);

        // The second tap on slot 2 cancels its selection, so the tap on 0 only selects and swaps
        // nothing.
        player.Run("tap 2", "wait 0.5", "tap 2", "wait 0.5", "tap 0", "wait 0.6");
        Assert.Equal("CTAOGD", player.Letters(6));
    }

    [Fact]
    public void DragOntoCard_SwapsLetters_AndDragIntoNothingSwapsNone()
    {
        Player player = TestGame.Start();
        player.Run("drag 0 1", "wait 0.6");
        Assert.Equal("CTAOGD", player.Letters(6));

        // With no target, the dragged card drops onto nothing.
        player.Run("drag 2", "wait 0.6");
        Assert.Equal("CTAOGD", player.Letters(6));
    }

    [Fact]
    public void FinishingRow_LocksItAndPlaysCorrect_ComboCountsWordSwapsInARow()
    {
        Player player = TestGame.Start();
        // TCAOGD becomes CTAOGD, then CTADGO, then CATDGO, which completes CAT in the first row.
        player.Swap(0, 1);
        player.Swap(3, 5);
        player.Swap(1, 2);
        Assert.Contains("[Audio] GameUI_Correct", TestGame.Output.ToString());
        Assert.True(player.Shown("PlayEffect_Combo_01(Clone)"));

        // Slot 0 is in a finished row, so tapping it must not select it.
        player.Run("tap 0", "wait 0.5");
        Assert.NotEqual(CardState.Choose, player.Card(0).tempWordData.NowCardState);

        // DGO becomes DOG, and the combo effect moves from 01 to 02.
        player.Swap(4, 5);
        Assert.True(player.Shown("PlayEffect_Combo_02(Clone)"));
    }

    [Fact]
    public void FinishingLevel_OpensLevelComplete_NextStartsLevelTwo()
    {
        Player player = TestGame.Start();
        player.FinishLevelOne();
        // The board is locked as soon as the last word is made, before the completion screen
        // shows.
        Assert.True(PlayViewController.Instance.GetLockState());
        player.Run("wait 4");
        Assert.True(player.Shown("LevelCompleteUI"));
        Assert.Contains("2", player.Label("LevelCompleteUI/LevelLabel"));

        player.Run("tap NextBtn", "wait 1");
        Assert.False(player.Shown("LevelCompleteUI"));
        Assert.False(PlayViewController.Instance.GetLockState());
        Assert.Equal("F____", player.Label("ThemeLabel"));
        Assert.Equal("EPRA", player.Letters(4));
    }

    [Fact]
    public void Refresh_RedrawsBoardFromGameState()
    {
        Player player = TestGame.Start();
        // Overwrites a label directly so that only a redraw from the game state can restore it.
        player.Card(0).infoLabel.text = "X";
        PlayViewController.Instance.Refresh();
        player.Run("wait 0.5");
        Assert.Equal("TCAOGD", player.Letters(6));
    }

    /// <summary>
    /// Reads the answer right after UseKey returns, so the callback is assumed to have run by then;
    /// if it has not, answer stays null.
    /// </summary>
    private static List<WordCellPlayData> Swap(PlayController game, int a, int b)
    {
        UseKeyUIData answer = null;
        game.UseKey(new List<int> { a, b }, x => answer = x);
        return answer.State ? answer.Map : answer.ExtraInfo.Map;
    }

    private static string Letters(List<WordCellPlayData> map)
    {
        return string.Concat(map.Select(x => x.CellText));
    }

    [Fact]
    public void UseKey_FinishedRowIsLockedAndASwapWithItIsRefused()
    {
        PlayController game = new PlayController();
        Swap(game, 0, 1);
        List<WordCellPlayData> map = Swap(game, 1, 2);
        // TCA becomes CTA, then CAT: all three cells are QuickSell and ranked 0, 1, 2.
        Assert.All(map.Take(3), x => Assert.Equal(CardState.QuickSell, x.NowCardState));
        Assert.Equal(new[] { 0, 1, 2 }, map.Take(3).Select(x => x.IndexOfSameStateCardArray));

        UseKeyUIData answer = null;
        // Slot 0 is in the finished row, so the swap is refused and the map comes back as CATOGD
        // with that row locked.
        game.UseKey(new List<int> { 0, 3 }, x => answer = x);
        Assert.False(answer.State);
        Assert.Equal("CATOGD", Letters(answer.ExtraInfo.Map));
        Assert.All(answer.ExtraInfo.Map.Take(3), x => Assert.Equal(CardState.Lock, x.NowCardState));
    }

    [Fact]
    public void UseKey_ClearsHintMarks()
    {
        PlayController game = new PlayController();
        // Hint marks the cards; a swap afterwards should leave no Hint state behind.
        game.Hint(x => { });
        List<WordCellPlayData> map = Swap(game, 3, 5);
        Assert.DoesNotContain(map, x => x.NowCardState == CardState.Hint || x.BaseState == CardState.Hint);
    }

    [Fact]
    public void GameState_FinishesOnlyWhenEveryRowIsDone_AndLevelsWrapAround()
    {
        PlayController game = new PlayController();
        Swap(game, 0, 1);
        Swap(game, 1, 2);
        Assert.Equal(GameStateType.Playing, game.GetGameState());
        Assert.Equal(1, game.CurrentLevelId);

        Swap(game, 3, 5);
        Swap(game, 4, 5);
        Assert.Equal(GameStateType.Finsih, game.GetGameState());
        // A second call gives the same state, and the level stays at 2 rather than moving on to 3.
        Assert.Equal(GameStateType.Finsih, game.GetGameState());
        Assert.Equal(2, game.CurrentLevelId);

        // Loading level 4 gives level 1's theme P___, which shows the levels wrap around.
        game.CurrentLevelId = 4;
        game.LoadLevel();
        Assert.Equal("P___", game.CurrentTheme);
    }
}
