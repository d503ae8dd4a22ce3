/*
 * Drives the menus with typed commands, the way a player would, and checks what "show" prints or
 * the game's static state afterwards. Each test builds its own Game, relying on its reset of
 * static fields and on the non-parallel run set in Game.cs.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartsOnMainMenuWithNumberedLevelsAndNoStars()
    {
        using var game = new Game();
        string screen = game.Run("show");
        Assert.Contains("page: MainMenu", screen);
        // Levels 1 to 3 are checked, each button numbered with its level.
        for (int level = 1; level <= 3; level++) Assert.Contains("LevelButton" + level + "/Number: " + level, screen);
        Assert.DoesNotContain("/Star", screen);
    }

    [Fact]
    public void SavedStarsShowAsOneMiddleTwoSidesThreeAll()
    {
        // One saved entry for mission 1, two for mission 2 and three for mission 3. The asserts
        // expect one star to light only Star2, two to light Star1 and Star3, and three to light
        // all.
        using var game = new Game("Mission 1 1\t1\nMission 2 1\t1\nMission 2 2\t1\nMission 3 1\t1\nMission 3 2\t1\nMission 3 3\t1\n");
        string screen = game.Run("show");
        Assert.DoesNotContain("LevelButton1/Star1", screen);
        Assert.Contains("LevelButton1/Star2", screen);
        Assert.DoesNotContain("LevelButton1/Star3", screen);
        Assert.Contains("LevelButton2/Star1", screen);
        Assert.DoesNotContain("LevelButton2/Star2", screen);
        Assert.Contains("LevelButton2/Star3", screen);
        foreach (string star in new[] { "Star1", "Star2", "Star3" }) Assert.Contains("LevelButton3/" + star, screen);
    }

    [Fact]
    public void LevelButtonShowsPreSessionWithItsStarsAndBackReturns()
    {
        // With one saved entry, the pre-session page lights Star1, whereas the menu button lights
        // Star2 for one star.
        using var game = new Game("Mission 2 1\t1\n");
        string screen = game.Run("tap LevelButton2", "show");
        Assert.Contains("page: PreSession", screen);
        Assert.Contains("PreSession/Title: Mission 2", screen);
        Assert.Contains("[PreSession/Star1]", screen);
        Assert.DoesNotContain("[PreSession/Star2]", screen);
        Assert.Contains("page: MainMenu", game.Run("tap Back", "show"));
    }

    [Fact]
    public void StartRunsTheMissionFromItsFirstTask()
    {
        using var game = new Game();
        string screen = game.Run("tap LevelButton2", "tap Start", "show");
        Assert.Contains("page: HUD", screen);
        // Compared as strings, so only to the rounding Vector3.ToString uses.
        Assert.Equal(new Vector3(0, 40, 0).ToString(), Helicopter.main.transform.position.ToString());
        Assert.True(Helicopter.main.engine);
        Assert.Equal(Game.Find("Mission2").GetComponent<Mission>(), Mission.current);
        Assert.True(Game.Find("Target2").activeSelf);
        Assert.DoesNotContain("Tutorial/", screen);
    }

    [Fact]
    public void MissionOneShowsTheTutorialStagesSixSecondsEach()
    {
        using var game = Game.Mission(1);
        // Clock trace: after 1 s, stage 1; after 7 s, stage 2; after 19 s, stage 4 (18–24 s);
        // after 25 s, past four six-second stages, none shows.
        Assert.Contains("Tutorial/Stage1", game.Run("wait 1", "show"));
        Assert.Contains("Tutorial/Stage2", game.Run("wait 6", "show"));
        Assert.Contains("Tutorial/Stage4", game.Run("wait 12", "show"));
        Assert.DoesNotContain("Tutorial/Stage", game.Run("wait 6", "show"));
    }

    [Fact]
    public void FreeFlightRunsNoMissionAndShowsNoTimer()
    {
        using var game = new Game();
        string screen = game.Run("tap FreeFlight", "wait 1", "show");
        Assert.Contains("page: HUD", screen);
        // With no mission, the timer text reads a dash.
        Assert.Contains("Dashboard/TIMER: TIMER -", screen);
        Assert.Null(Mission.current);
    }

    [Fact]
    public void PauseStopsTimeAndItsClipRunsOnRealTime()
    {
        using var game = new Game();
        game.Run("tap LevelButton3", "tap Start", "wait 1", "tap PauseButton");
        // Taken while paused; the wait below must leave both time and position unchanged.
        float time = Time.time;
        Vector3 position = Helicopter.main.transform.position;
        string screen = game.Run("wait 1", "show");
        Assert.Contains("page: Pause", screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.Equal(position.ToString(), Helicopter.main.transform.position.ToString());
        // A clip time of at least 0.5 after waiting 1 s at time scale 0 shows the clip advances on
        // unscaled time.
        Assert.True(Game.Find("Pause").GetComponent<Animation>()["show"].time >= 0.5f);
        Assert.Contains("page: HUD", game.Run("tap PauseButton", "show"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UnknownNamesAndLinesGetOneLineAndTheGameGoesOn()
    {
        using var game = new Game();
        // Each bad name or line yields exactly one line, and the tap after shows commands still
        // work.
        Assert.Equal("nothing to tap named Nowhere\n", game.Run("tap Nowhere"));
        Assert.Equal("cannot read: fly away\n", game.Run("fly away"));
        Assert.Contains("page: PreSession", game.Run("tap LevelButton1", "show"));
    }
}
