/*
 * Checks the bonus-word (extra) feature in a running game, where the tests tap named objects, swap
 * cards and wait in game seconds, and directly on a PlayController with no UI. The first bonus
 * word flies into the box and opens ExtraUI on its own once with progress 1/2. Later bonuses only
 * flash the box. The 25-coin reward is paid once, when progress reaches 2/2, and progress then
 * resets to 0/2.
 */
using System.Collections.Generic;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.Model;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Xunit;

public class ExtraTests
{
    [Fact]
    public void BonusWord_FliesToBox_OpensExtraUIFirstTime_AgainOnlyFlashes()
    {
        Player player = TestGame.Start();
        Assert.False(player.Shown("ExtraBtn"));
        // Tapping card 0 and then card 2 makes the first bonus word, and its show sound must have
        // played within 0.2 s.
        player.Run("tap 0", "tap 2", "wait 0.2");
        Assert.Equal(9, player.Find("CardParent").transform.childCount);
        Assert.Contains("[Audio] GameUI_ExtraShow_02", TestGame.Output.ToString());
        player.Run("wait 2.5");
        Assert.True(player.Shown("ExtraBtn"));
        Assert.True(player.Shown("ExtraUI"));
        Assert.Equal("1/2", player.Label("ExtraUI/ProgressLabel"));

        // Overlay belongs to the extra-button guide that the first bonus brings up, as GuideTests
        // checks, so it is tapped away before the next swaps.
        player.Run("tap ExtraUI/CloseBtn", "tap Overlay");
        // Swapping the same pair twice more brings the bonus word back, but it must neither reopen
        // ExtraUI nor raise the used count above 1.
        player.Swap(0, 2);
        player.Swap(0, 2);
        player.Run("wait 2.5");
        Assert.Equal("ACTOGD", player.Letters(6));
        Assert.False(player.Shown("ExtraUI"));
        Assert.Equal(1, ExtraMgr.Instance.GetUsedExtraCount());
    }

    [Fact]
    public void ExtraBtn_OpensProgress_CollectWhenFullAddsRewardOnce()
    {
        Player player = TestGame.Start();
        player.Swap(0, 2);
        player.Run("wait 2.5", "tap ExtraUI/CloseBtn", "tap Overlay", "tap ExtraBtn", "wait 0.5");
        Assert.Equal("1/2", player.Label("ExtraUI/ProgressLabel"));
        Assert.Equal("+25", player.Label("ExtraUI/AddGoldNumberLabel"));
        Assert.Equal("CommonTipUI_Little_Button2", player.Find("CollectBtn").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // This collect tap comes at 1/2 and must pay nothing. The gold later reads 125, which is
        // the 100 at start plus one reward of 25.
        player.Run("tap CollectBtn", "tap ExtraUI/CloseBtn");

        player.Swap(3, 4);
        player.Run("wait 2.5", "tap ExtraBtn", "wait 0.5");
        Assert.Equal("GODACT", player.Letters(6).Substring(3) + player.Letters(3));
        Assert.Equal("2/2", player.Label("ExtraUI/ProgressLabel"));
        Assert.True(player.Find("CollectBtn").GetComponent<BreathEffect>().enabled);

        player.Run("tap CollectBtn", "wait 0.2");
        Assert.Equal("125", player.Label("GoldLabel"));
        Assert.True(player.Find("FlyCoinController").transform.childCount > 0);
        Assert.False(player.Shown("ExtraUI"));

        // After the payout, progress restarts at 0/2 and a further collect tap leaves the gold at
        // 125.
        player.Run("wait 2", "tap ExtraBtn", "wait 0.5", "tap CollectBtn");
        Assert.Equal("0/2", player.Label("ExtraUI/ProgressLabel"));
        Assert.Equal("125", player.Label("GoldLabel"));
    }

    [Fact]
    public void ExtraRules_CountOncePerLevel_CollectOnlyWhenFull_FullStateFollowsProgress()
    {
        PlayController game = new PlayController();
        UseKeyUIData answer = null;
        // The first UseKey with 0 and 2 reports cell 0 as Extra. The third call with the same pair
        // reports Temp, and NowCollectNumber stays 1.
        game.UseKey(new List<int> { 0, 2 }, x => answer = x);
        Assert.Equal(ExtraState.Extra, answer.Map[0].TempExtraState);
        game.UseKey(new List<int> { 0, 2 }, x => { });
        game.UseKey(new List<int> { 0, 2 }, x => answer = x);
        Assert.Equal(ExtraState.Temp, answer.Map[0].TempExtraState);
        Assert.Equal(1, ExtraMgr.Instance.NowCollectNumber);
        Assert.True(game.CanOpenExtraButton());

        // Collecting at 1/2 pays nothing (coins stay 100). After the second bonus fills the
        // progress, collecting gives 125.
        game.CollectExtraReward();
        Assert.Equal(100, game.Coin);
        Assert.False(game.ExtraFullState());
        Assert.Equal(BrivaRix.CallaVikView.WordJumblePlaySDK.ExtraStateType.None, PlayViewUIData(game).ExtraState);

        game.UseKey(new List<int> { 3, 4 }, x => { });
        Assert.True(game.ExtraFullState());
        Assert.Equal(BrivaRix.CallaVikView.WordJumblePlaySDK.ExtraStateType.Full, PlayViewUIData(game).ExtraState);
        game.CollectExtraReward();
        Assert.Equal(125, game.Coin);
        Assert.False(game.ExtraFullState());
    }

    /// <summary>
    /// Builds a PlayViewController on a new GameObject, initialises it with this controller and
    /// returns its UI data, so the test can read the view's ExtraState for the model's current
    /// state.
    /// </summary>
    private static BrivaRix.CallaVikView.WordJumblePlaySDK.GameMainUIData PlayViewUIData(PlayController game)
    {
        PlayViewController view = new UnityEngine.GameObject("View").AddComponent<PlayViewController>();
        view.Init(null, game);
        return view.GetUIData();
    }
}
