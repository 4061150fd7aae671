/*
 * Checks the hint, super hint and clue items in a running game and, in the last test, directly on
 * a PlayController. In each test, an owned item is used before coins are spent, a use the player
 * cannot pay for changes nothing and releases the touch lock, and coins never drop below zero.
 */
using System.Collections.Generic;
using System.Linq;
using BrivaRix.CallaVik.Controller;
using BrivaRix.CallaVik.WordJumblePlaySDK;
using Xunit;

public class ItemTests
{
    [Fact]
    public void Hint_UsesOwnedThenCoins_OutlinesThePair_IdleEffectAfter15s()
    {
        Player player = TestGame.Start();
        // The first hint uses the owned one: its count label hides, gold stays 100, and cards 0
        // and 1 get the hint outline.
        player.Run("tap HintBtn", "wait 0.5");
        Assert.False(player.Shown("HintItemNumberLabel"));
        Assert.Equal("100", player.Label("GoldLabel"));
        Assert.True(player.Card(0).outLineImage.gameObject.activeSelf);
        Assert.Equal("GameUI_Card_Outlline_Hint_Zone", player.Card(1).outLineImage.sprite.name);

        player.Swap(3, 5);
        // With no hint owned, the second hint costs 20 coins, so 100 becomes 80.
        player.Run("tap HintBtn", "wait 0.5");
        Assert.Equal("80", player.Label("GoldLabel"));

        Assert.False(player.Shown("PlayUI_HintTips_01(Clone)"));
        // After 15.5 s with no input, the hint tips effect appears.
        player.Run("wait 15.5");
        Assert.True(player.Shown("PlayUI_HintTips_01(Clone)"));
    }

    [Fact]
    public void SuperHint_FillsFirstRow_LocksTouchWhilePlaying()
    {
        Player player = TestGame.Start();
        player.FinishLevelOne();
        player.Run("wait 4", "tap NextBtn", "wait 1");
        // On level two the super hint locks touch while it plays. After 3 s it has filled the
        // first row with PEAR, given those cards background colour 1 and made them untouchable.
        player.Run("tap SuperHintBtn");
        Assert.True(PlayViewController.Instance.GetLockState());
        player.Run("wait 3");
        Assert.False(PlayViewController.Instance.GetLockState());
        Assert.Equal("PEAR", player.Letters(4));
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal("GameUI_Card_Bg_Color_1", player.Card(i).background.sprite.name);
        }
        Assert.False(player.Card(0).tempWordData.TouchEnable);
    }

    [Fact]
    public void SuperHint_WithoutItemOrCoins_ChangesNothingAndUnlocks()
    {
        Player player = TestGame.Start();
        player.FinishLevelOne();
        player.Run("wait 4", "tap NextBtn", "wait 1");
        // With no super hint owned and only 10 coins, the row keeps EPRA, the coins stay 10 and
        // touch is unlocked.
        TestGame.Rules().SuperHintCount = 0;
        TestGame.Rules().Coin = 10;
        player.Run("tap SuperHintBtn", "wait 2");
        Assert.False(PlayViewController.Instance.GetLockState());
        Assert.Equal("EPRA", player.Letters(4));
        Assert.Equal(10, TestGame.Rules().Coin);
    }

    [Fact]
    public void Clue_OwnedIsUsedAtOnce_RevealsThemeWithFinishFont_OnlyOncePerLevel()
    {
        Player player = TestGame.Start();
        // An owned clue is used at once and reveals the theme PETS. A second tap in the same level
        // opens no ClueUI and costs nothing.
        player.Run("tap ClueBtn", "wait 2");
        Assert.Equal("PETS", player.Label("ThemeLabel"));
        Assert.Equal("ThemeFinishFont", player.Find("ThemeLabel").GetComponent<UnityEngine.UI.Text>().font.name);
        Assert.False(PlayViewController.Instance.GetLockState());

        player.Run("tap ClueBtn", "wait 1");
        Assert.False(player.Shown("ClueUI"));
        Assert.Equal("100", player.Label("GoldLabel"));
    }

    [Fact]
    public void Clue_PopupPaysCoins_OrWatchesVideo_TooFewCoinsRevealsNothing()
    {
        Player player = TestGame.Start();
        TestGame.Rules().Cule = 0;
        PlayViewController.Instance.RefreshUI();
        player.Run("tap ClueBtn", "wait 0.5");
        // With no clue owned, ClueUI asks 30 coins, so paying takes gold from 100 to 70. Watching
        // the video instead reveals the theme for free.
        Assert.Equal("30", player.Label("ClueUI/PayCoinNumberLabel"));
        player.Run("tap PayBtn", "wait 2");
        Assert.Equal("PETS", player.Label("ThemeLabel"));
        Assert.Equal("70", player.Label("GoldLabel"));

        player = TestGame.Start();
        TestGame.Rules().Cule = 0;
        PlayViewController.Instance.RefreshUI();
        player.Run("tap ClueBtn", "wait 0.5", "tap WatchBtn", "wait 3");
        Assert.Equal("PETS", player.Label("ThemeLabel"));
        Assert.Equal("100", player.Label("GoldLabel"));

        player = TestGame.Start();
        TestGame.Rules().Cule = 0;
        // 20 coins is below the price of 30, so the theme stays P___ and touch is released.
        TestGame.Rules().Coin = 20;
        PlayViewController.Instance.RefreshUI();
        player.Run("tap ClueBtn", "wait 0.5", "tap PayBtn", "wait 2");
        Assert.Equal("P___", player.Label("ThemeLabel"));
        Assert.False(PlayViewController.Instance.GetLockState());
    }

    [Fact]
    public void CallerVariants_ReportUseAndRefuseWhileLocked()
    {
        // The expected results are: the owned hint (true), the owned clue (true), a hint with none
        // owned and 0 coins (false), and a super hint while touch is locked (false).
        TestGame.Start();
        List<bool> results = new List<bool>();
        PlayViewController.Instance.OnClickHint(x => results.Add(x));
        PlayViewController.Instance.OnClickClueAsync(x => results.Add(x));
        Assert.False(PlayViewController.Instance.GetLockState());
        TestGame.Rules().Coin = 0;
        PlayViewController.Instance.OnClickHint(x => results.Add(x));
        PlayViewController.Instance.LockTouce(true);
        PlayViewController.Instance.OnClickSuper(x => results.Add(x));
        Assert.Equal(new[] { true, true, false, false }, results);
    }

    [Fact]
    public void Items_OwnedBeforeCoins_CoinsNeverBelowZero_HintPairSwappedPutsOneLetterRight()
    {
        PlayController game = new PlayController();
        game.Coin = 30;
        HintUIData hint = null;
        // The owned hint is used first, so HintCount drops to 0 and Coin stays 30. The hint pair
        // is cards 0 and 1, and swapping it puts C in cell 0.
        game.Hint(x => hint = x);
        Assert.Equal(0, game.HintCount);
        Assert.Equal(30, game.Coin);
        List<int> pair = hint.Map.Where(x => x.NowCardState == CardState.Hint).Select(x => x.Id).ToList();
        Assert.Equal(new List<int> { 0, 1 }, pair);

        UseKeyUIData answer = null;
        game.UseKey(pair, x => answer = x);
        Assert.Equal("C", answer.Map[0].CellText);

        // The next hint costs 20 coins (30 to 10). With 10 coins left, a further hint reports
        // false and takes nothing.
        game.Hint(x => { });
        Assert.Equal(10, game.Coin);
        bool used = true;
        game.UseKey(new List<int> { 3, 5 }, x => { });
        game.Hint(x => { }, x => used = x);
        Assert.False(used);
        Assert.Equal(10, game.Coin);
    }
}
