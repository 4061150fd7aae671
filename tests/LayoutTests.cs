/*
 * Checks layout against the banner position, the home button and the small wheel in a running
 * game. Y reads vertical anchored positions, and a touch lock is expected to block input.
 */
using SelbeRix.Ads.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LayoutTests
{
    private static float Y(Player player, string name)
    {
        return ((RectTransform)player.Find(name).transform).anchoredPosition.y;
    }

    [Fact]
    public void Banner_BottomRaisesLayersAndPopups_TopSettingLaysOutForTop()
    {
        Player player = TestGame.Start();
        Assert.Equal(100, Y(player, "BottomLayer"));
        Assert.Equal(50, Y(player, "MiddleLayer"));
        TestGame.Rules().Cule = 0;
        PlayViewController.Instance.RefreshUI();
        player.Run("tap ClueBtn", "wait 0.5");
        Assert.Equal(100, Y(player, "ClueUI/MoveTransform"));

        // With the banner at the top the offsets are mirrored: TopLayer moves down 100,
        // BottomLayer sits at 0 and MiddleLayer at -50.
        AdsManager.BannerPosition = AdPosition.Top;
        player = Player.Start();
        Assert.Equal(-100, Y(player, "TopLayer"));
        Assert.Equal(0, Y(player, "BottomLayer"));
        Assert.Equal(-50, Y(player, "MiddleLayer"));
    }

    [Fact]
    public void HomeBtn_EndsGame_IgnoredWhileTouchLocked()
    {
        Player player = TestGame.Start();
        // While touch is locked, HomeBtn does nothing. Once unlocked, the same tap closes PlayUI.
        PlayViewController.Instance.LockTouce(true);
        player.Run("tap HomeBtn", "wait 0.1");
        Assert.True(player.Shown("PlayUI"));

        PlayViewController.Instance.LockTouce(false);
        player.Run("tap HomeBtn", "wait 0.1");
        Assert.False(player.Shown("PlayUI"));
    }

    [Fact]
    public void MiniWheel_SlidesIn_HidesOnLevelEnd_NextShowsIt_NoTouchWhileLocked()
    {
        Player player = TestGame.Start();
        // After start, the mini wheel has slid to the position of miniTruntableEnd.
        Assert.Equal(player.Find("miniTruntableEnd").transform.position, player.Find("TurntableMiniUI(Clone)").transform.position);

        // Locking touch also makes WheelBtn non-interactable.
        PlayViewController.Instance.LockTouce(true);
        Assert.False(player.Find("WheelBtn").GetComponent<Button>().interactable);
        PlayViewController.Instance.LockTouce(false);

        player.FinishLevelOne();
        Assert.False(player.Shown("TurntableMiniUI(Clone)"));

        player.Run("wait 4", "tap NextBtn", "wait 1");
        Assert.True(player.Shown("TurntableMiniUI(Clone)"));
        Assert.True(player.Find("WheelBtn").GetComponent<Button>().interactable);
    }
}
