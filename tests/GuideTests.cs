/*
 * Checks the tutorial guides in a running game. At start, cards 0 and 1 are lifted into GuideLayer
 * with sorting order 301 and a drag hand that hides while a card is selected. The first swap ends
 * this guide and returns both cards to CardParent. A second guide lifts ExtraBtn after the first
 * bonus word and ends on an Overlay tap, and neither guide comes back. The last test calls
 * ShowGuide and HideGuide directly and expects the card back at its old parent and sibling index.
 */
using UnityEngine;
using Xunit;

public class GuideTests
{
    [Fact]
    public void SwapGuide_LiftsHintPair_HandFollowsSelection_EndsAtSwap_OnlyOnce()
    {
        Player player = TestGame.Start();
        Assert.True(player.Shown("GuideLayer/0") && player.Shown("GuideLayer/1"));
        Assert.Equal(301, player.Find("0").GetComponent<Canvas>().sortingOrder);
        Assert.True(player.Shown("Guide_Drag_Effect_01"));

        player.Run("tap 0");
        Assert.False(player.Shown("Guide_Drag_Effect_01"));
        player.Run("tap 0", "wait 0.5");
        Assert.True(player.Shown("Guide_Drag_Effect_01"));

        player.Swap(0, 1);
        Assert.False(player.Shown("GuideLayer"));
        Assert.Equal("CardParent", player.Find("0").transform.parent.name);
        Assert.Equal("CardParent", player.Find("1").transform.parent.name);

        // These swaps finish the level, and after moving on GuideLayer must stay hidden, so the
        // swap guide runs only once.
        player.Swap(1, 2);
        player.Swap(3, 5);
        player.Swap(4, 5);
        player.Run("wait 4", "tap NextBtn", "wait 1");
        Assert.False(player.Shown("GuideLayer"));
    }

    [Fact]
    public void ExtraGuide_LiftsExtraButtonAfterFirstBonus_OverlayTapEnds_OnlyOnce()
    {
        Player player = TestGame.Start();
        player.Swap(0, 2);
        player.Run("wait 2.5");
        Assert.True(player.Shown("GuideLayer/ExtraBtn"));
        Assert.True(player.Shown("Guide_Click_Effect_01"));

        player.Run("tap Overlay");
        Assert.False(player.Shown("GuideLayer"));
        Assert.Equal("BottomMoveLayer", player.Find("ExtraBtn").transform.parent.name);

        player.Run("tap ExtraUI/CloseBtn");
        player.Swap(3, 4);
        player.Run("wait 2.5");
        Assert.False(player.Shown("GuideLayer"));
    }

    [Fact]
    public void GuideCells_ReRegisterUnderNewId_ResetToSourceRestoresParentAndIndex()
    {
        Player player = TestGame.Start();
        player.Swap(0, 1);
        GuideController guide = Singleton<GuideController>.Instance;
        int index = player.Find("0").transform.GetSiblingIndex();
        guide.ShowGuide(new System.Collections.Generic.List<int> { 0 }, "Guide_Drag_Effect_01");
        GameObject lifted = player.Find("GuideLayer/0");
        Assert.Equal("C", lifted.GetComponent<BrivaRix.CallaVikView.WordJumblePlaySDK.CardItemController>().infoLabel.text);

        guide.HideGuide();
        Assert.Equal("CardParent", lifted.transform.parent.name);
        Assert.Equal(index, lifted.transform.GetSiblingIndex());
    }
}
