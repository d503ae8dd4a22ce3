/*
 * Calls UIServer directly rather than through commands. ShowPage makes one page current and active
 * and hides the others, while SetPanelVisible adds a panel without changing the current page.
 * Leaving Pause hides it only after its clip plays.
 */
using UnityEngine;
using Xunit;

public class PanelTests
{
    [Fact]
    public void ShowPageShowsOnePanelAndSetPanelVisibleOnlyThatOne()
    {
        using var game = new Game();
        UIServer.main.ShowPage("PostSession");
        Assert.Equal("PostSession", UIServer.main.GetCurrentPage());
        Assert.True(Game.Find("PostSession").activeSelf);
        Assert.False(Game.Find("MainMenu").activeSelf);
        UIServer.main.SetPanelVisible("Tutorial", true);
        Assert.True(Game.Find("Tutorial").activeSelf);
        // Showing a panel leaves the current page active and current.
        Assert.True(Game.Find("PostSession").activeSelf);
        Assert.Equal("PostSession", UIServer.main.GetCurrentPage());
        Assert.True(Game.Find("PauseButton").activeSelf);
    }

    [Fact]
    public void PauseShowsOverItsHudAndHidesAfterItsClipWhileAPageWithoutClipHidesAtOnce()
    {
        using var game = new Game();
        UIServer.main.ShowPage("Pause");
        Assert.True(Game.Find("Pause").activeInHierarchy);
        Assert.False(Game.Find("MainMenu").activeSelf);
        UIServer.main.ShowPage("HUD");
        // Timing trace: 0.3 s after leaving, Pause is still active. Showing it again and waiting
        // 0.6 s keeps it. Leaving again, it stays active after 0.3 s and is hidden by 0.6 s.
        game.Run("wait 0.3");
        Assert.True(Game.Find("Pause").activeSelf);
        UIServer.main.ShowPage("Pause");
        game.Run("wait 0.6");
        Assert.True(Game.Find("Pause").activeSelf);
        UIServer.main.ShowPage("HUD");
        game.Run("wait 0.3");
        Assert.True(Game.Find("Pause").activeSelf);
        game.Run("wait 0.3");
        Assert.False(Game.Find("Pause").activeSelf);
        Assert.True(Game.Find("HUD").activeSelf);
        UIServer.main.ShowPage("Retreat");
        // Retreat is reached straight from HUD, and HUD is hidden at once.
        Assert.False(Game.Find("HUD").activeSelf);
    }
}
