/*
 * Starts the game, waits one second, then checks level 1's opening screen: letters TCAOGD, theme
 * P___, 100 gold, hint and clue buttons and background.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_ShowsLevelOnePlayScreen()
    {
        Player player = TestGame.Start();
        string screen = player.Run("wait 1", "screen");

        Assert.Equal("TCAOGD", player.Letters(6));
        Assert.Contains("ThemeLabel", screen);
        Assert.Equal("P___", player.Label("ThemeLabel"));
        Assert.Equal("100", player.Label("GoldLabel"));
        Assert.True(player.Shown("HintBtn") && player.Shown("ClueBtn"));
        Assert.Contains("BgImage (0, 0) [PlayBg_01", screen);
    }
}
