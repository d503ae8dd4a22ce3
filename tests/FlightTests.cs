/*
 * Xunit checks of flight handling, dashboard readings, rotor and ground effects, mission 1 steps,
 * star saving and the helicopter's engine and power settings. Each test builds a Game, either in
 * the menu or through Game.Mission, and disposes it at the end through a using declaration. The
 * test scripts it with Game.Run commands, Game.Hover and direct calls on Helicopter.main or
 * Missions.main, then asserts on screen text, component state and the PlayerPrefs file.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests
{
    static Helicopter Heli { get { return Helicopter.main; } }

    /// <summary>
    /// Single throws unless exactly one TargetLock exists, so a test also fails when an old lock
    /// lingers beside the new one.
    /// </summary>
    static TargetLock Lock() { return UnityEngine.Object.FindObjectsOfType<TargetLock>().Single(); }

    [Fact]
    public void EngineAndPowerClimbAndLowPowerSinks()
    {
        using var game = Game.Mission(1);
        // The printed forms are compared, so the start position only has to match at the precision
        // ToString prints.
        Assert.Equal(new Vector3(0, 12.15f, 0).ToString(), Heli.transform.position.ToString());
        Assert.False(Heli.engine);
        // With the engine on and full rotor power, the helicopter is above 20 within 6 seconds. At
        // zero power it is lower 5 seconds after the 10-second mark than at that mark.
        game.Run("tap Engine", "slide RotorPower 1", "wait 6");
        Assert.True(Heli.transform.position.y > 20, "climbed");
        game.Run("slide RotorPower 0", "wait 10");
        float top = Heli.transform.position.y;
        game.Run("wait 5");
        Assert.True(Heli.transform.position.y < top, "sank from " + top);
        game.Hover(new Vector3(0, 50, 0));
        // A descent of 5 per second at 50 m falls below 3 per second within 0.1 seconds.
        Heli.rigidbody.velocity = new Vector3(0, -5, 0);
        game.Run("wait 0.1");
        Assert.True(Heli.rigidbody.velocity.y > -3, "descent damped");
    }

    [Fact]
    public void TurnButtonsTurnAndTheStickTiltsAndMovesForward()
    {
        using var game = new Game();
        // Holding TurnLeft for a second brings the heading into 300–359 degrees.
        game.Run("tap LevelButton3", "tap Start", "press TurnLeft", "wait 1", "release TurnLeft");
        float heading = Heli.transform.eulerAngles.y;
        Assert.InRange(heading, 300, 359);
        Assert.Equal(heading, Heli.transform.eulerAngles.y, 0);
        Vector3 start = Heli.transform.position;
        // A drag of 0, 80 on the Wheel stick gives y 0.75 and tilts the nose past 300 degrees on
        // z. It also moves the helicopter within 30 degrees of the heading-turned +x, the forward
        // direction this test expects.
        game.Run("drag Wheel 0 80", "wait 2");
        Assert.Equal(0.75f, VirtualStick.main["Wheel"].y, 3);
        Assert.True(Heli.transform.eulerAngles.z > 300, "tilted forward");
        Vector3 moved = Heli.transform.position - start;
        Assert.True(Vector3.Angle(moved, Quaternion.Euler(0, heading, 0) * Vector3.right) < 30, "moved forward " + moved);
        // After release the tilt settles within 5 degrees of level in 5 seconds, and a plain tap
        // leaves the stick unpressed.
        game.Run("release Wheel", "wait 5");
        Assert.InRange(Mathf.DeltaAngle(Heli.transform.eulerAngles.z, 0), -5, 5);
        game.Run("tap Wheel");
        Assert.False(VirtualStick.main["Wheel"].isPressed);
    }

    [Fact]
    public void DashboardShowsTheReadingsInTheirColours()
    {
        using var game = new Game();
        string screen = game.Run("tap LevelButton1", "tap Start", "wait 1", "show");
        // Each reading is matched with its label and a trailing newline, so no colour may follow
        // these values.
        foreach (string reading in new[] { "HSPD: HSPD 0 kmph", "SPD: SPD 0 kmph", "ALT: ALT 83 m", "GND: GND 0 m", "MISSILE: MISSILE 12", "TIMER: TIMER 01:29" })
            Assert.Contains("Dashboard/" + reading + "\n", screen);
        // At x = 450 and height 0.5, falling 5 per second with 9.5 seconds left, the ground
        // reading becomes '-', altitude 0 and timer 00:09 show in red, and horizontal speed is
        // negative in a colour starting 1, 0.
        Heli.transform.position = new Vector3(450, 0.5f, 0);
        Heli.rigidbody.velocity = new Vector3(0, -5, 0);
        Missions.main.SetTimer(9.5f);
        screen = game.Run("wait 0.4", "show");
        Assert.Contains("Dashboard/GND: GND - m\n", screen);
        Assert.Contains("ALT: ALT 0 m " + Color.red, screen);
        Assert.Matches("HSPD: HSPD -[0-9]+ kmph RGBA.1.000, 0.000", screen);
        Assert.Contains("TIMER: TIMER 00:09 " + Color.red, screen);
    }

    [Fact]
    public void RotorShadowAndSandFollowSpeedAndHeight()
    {
        using var game = new Game();
        game.Run("tap LevelButton1", "tap Start", "wait 4");
        // Before the engine starts, the slow rotor shows, the shadow alpha is 0.6 and the sand has
        // no speed. With full power the fast rotor shows, its texture offset moves and the sand
        // flies. Four seconds later the shadow lies between 12 and 12 plus 11% of the height above
        // 12, at alpha 0.2.
        Renderer slow = Game.Find("Rotor").GetComponent<Renderer>(), fast = Game.Find("FastRotor").GetComponent<Renderer>();
        Renderer shadow = Game.Find("Shadow").GetComponent<Renderer>();
        ParticleSystem sand = Game.Find("LandingSand").GetComponent<ParticleSystem>();
        Assert.True(slow.enabled && !fast.enabled);
        Assert.Equal(0.6f, shadow.material.colors["_Color"].a, 3);
        Assert.Equal(0, sand.startSpeed);
        game.Run("tap Engine", "slide RotorPower 1", "wait 2");
        Assert.True(!slow.enabled && fast.enabled);
        Assert.True(fast.sharedMaterial.offsets["_MainTex"].x > 0);
        Assert.True(sand.startSpeed > 0);
        game.Run("wait 4");
        Assert.InRange(Game.Find("Shadow").transform.position.y, 12, 12 + (Heli.transform.position.y - 12) * 0.11f);
        Assert.Equal(0.2f, shadow.material.colors["_Color"].a, 3);
    }

    [Fact]
    public void CheckpointBriefsThenCountsDownInsideAndEnds()
    {
        using var game = Game.Mission(1);
        // The first lock briefs the checkpoint. Hovering at x = 0, y = 25 for 5.5 seconds keeps it
        // within 5 of the centre, and turning to heading 180 pins it past 399 in x or 299 in y.
        TargetLock first = Lock();
        Assert.Equal("Fly through the checkpoint", first.label.text);
        game.Hover(new Vector3(0, 25, 0));
        game.Run("wait 5.5");
        Assert.InRange(((RectTransform)first.transform).localPosition.x, -5, 5);
        Heli.transform.rotation = Quaternion.Euler(0, 180, 0);
        game.Run("wait 0.1");
        Vector3 pinned = first.transform.localPosition;
        Assert.True(Math.Abs(pinned.x) > 399 || Math.Abs(pinned.y) > 299, "pinned to the edge: " + pinned);
        // At x = 30 the countdown reads 4 after 1.5 seconds. A second at x = 0 resets it, so 0.3
        // seconds back at x = 30 reads 5 again, and 5.5 more seconds complete the checkpoint.
        game.Hover(new Vector3(30, 25, 0));
        Assert.Contains("Wait 4 sec.", game.Run("wait 1.5", "show"));
        game.Hover(new Vector3(0, 25, 0));
        game.Run("wait 1");
        game.Hover(new Vector3(30, 25, 0));
        Assert.Contains("Wait 5 sec.", game.Run("wait 0.3", "show"));
        Assert.Contains("Checkpoint copleted", game.Run("wait 5.5"));
        // The landing lock shows while the old lock shrinks, and the old one is destroyed within
        // 1.1 seconds.
        Assert.Contains("TargetLock: Land in the zone", game.Run("show"));
        Assert.True(first.transform.localScale.x < 1);
        game.Run("wait 1.1");
        Assert.False(first);
    }

    [Fact]
    public void LockCloneGrowsToItsTemplateSizeInItsInfoState()
    {
        using var game = Game.Mission(1);
        // After 1.5 seconds the lock has grown to 300 by 80 and its lockS child to 60 by 60.
        game.Run("wait 1.5");
        Assert.Equal(new Vector2(300, 80), ((RectTransform)Lock().transform).sizeDelta);
        Assert.Equal(new Vector2(60, 60), ((RectTransform)Lock().lockS.transform).sizeDelta);
    }

    [Fact]
    public void LandingCountsOnlyOnTheGroundInsideTheZone()
    {
        using var game = Game.Mission(1);
        // NextStep moves to the landing step. Hovering at x = 60, or standing with the engine
        // tapped at x = 70, never starts the countdown. The ground at x = 62 reads 3 seconds left
        // after 2.5 and ends the mission 3 seconds later.
        Game.Find("Mission1").GetComponent<Mission>().NextStep();
        game.Hover(new Vector3(60, 20, 0));
        Assert.DoesNotContain("Wait", game.Run("wait 5", "show"));
        Heli.transform.position = new Vector3(70, 12.15f, 0);
        Assert.DoesNotContain("Wait", game.Run("tap Engine", "wait 3", "show"));
        Heli.transform.position = new Vector3(62, 12.15f, 0);
        Assert.Contains("Wait 3 sec.", game.Run("wait 2.5", "show"));
        Assert.Contains("page: PostSession", game.Run("wait 3", "show"));
    }

    [Fact]
    public void CompletingSavesTheBestStarsAndShowsThem()
    {
        // The prefs file starts with star 3 of mission 1 earned. With MissileDamage taken and the
        // timer set to 1 and waited past, completion earns star 1 but not star 2, and star 3 stays
        // from the file, on screen and in the menu.
        using var game = new Game("Mission 1 3\t1\n");
        game.Run("tap LevelButton1", "tap Start");
        Heli.SendMessage("MissileDamage");
        Game.Find("Mission1").GetComponent<Mission>().NextStep();
        Missions.main.SetTimer(1);
        game.Run("wait 1.5");
        Game.Find("Mission1").GetComponent<Mission>().NextStep();
        Assert.Contains("ad: interstitial shown", game.Output);
        string screen = game.Run("show");
        Assert.Contains("PostSession/Result: Mission 1", screen);
        Assert.Contains("[PostSession/Star1]", screen);
        Assert.DoesNotContain("[PostSession/Star2]", screen);
        Assert.Contains("[PostSession/Star3]", screen);
        string saved = System.IO.File.ReadAllText(PlayerPrefs.path);
        foreach (string star in new[] { "Mission 1 1\t1", "Mission 1 2\t0", "Mission 1 3\t1" }) Assert.Contains(star, saved);
        screen = game.Run("tap Menu", "show");
        Assert.Contains("LevelButton1/Star1", screen);
        Assert.Contains("LevelButton1/Star3", screen);
        game.Run("tap LevelButton1", "tap Start", "tap Engine", "wait 1", "tap Again");
        // After Again, the mission's first child is Start1.
        Assert.Equal("Start1", Game.Find("Mission1").transform.GetChild(0).name);
    }

    [Fact]
    public void FreeFlightNeverCompletes()
    {
        using var game = new Game();
        game.Run("tap FreeFlight");
        // Ten seconds of free flight still leave the HUD up.
        Assert.Contains("page: HUD", game.Run("wait 10", "show"));
    }

    [Fact]
    public void HardTouchdownCostsTheExcessSoftBumpOnlySoundsAndMenuCostsNothing()
    {
        using var game = new Game();
        // Dropped from 30 in the menu, the helicopter makes no Hit sound and keeps health 1. In
        // mission 3, once Engine is tapped, largeHit sounds within 6 seconds and health ends
        // between 0.8 and 0.95. A 1 per second touch from 12.2 then only sounds smallHit and costs
        // no health.
        Heli.transform.position = new Vector3(0, 30, 0);
        Assert.DoesNotContain("Hit", game.Run("wait 3"));
        Assert.Equal(1, Heli.GetHealth());
        game.Run("tap LevelButton3", "tap Start", "tap Engine");
        Assert.Contains("sound: largeHit", game.Run("wait 6"));
        Assert.InRange(Heli.GetHealth(), 0.8f, 0.95f);
        float health = Heli.GetHealth();
        Heli.transform.position = new Vector3(0, 12.2f, 0);
        Heli.rigidbody.velocity = new Vector3(0, -1, 0);
        Assert.Contains("sound: smallHit", game.Run("wait 0.5"));
        Assert.Equal(health, Heli.GetHealth());
    }

    [Fact]
    public void TimerReadsMinutesAndSeconds()
    {
        using var game = new Game();
        // 75.5 reads 01:15 and 9.5 reads 00:09, so the fraction is dropped, while 0 reads '-'.
        Missions.main.SetTimer(75.5f);
        Assert.Equal("01:15", Missions.main.GetTimer());
        Missions.main.SetTimer(9.5f);
        Assert.Equal("00:09", Missions.main.GetTimer());
        Missions.main.SetTimer(0);
        Assert.Equal("-", Missions.main.GetTimer());
    }

    [Fact]
    public void SetEngineWithForceResetsPowerOnlyWhenStopping()
    {
        using var game = new Game();
        // Power 1 gives 130 and starting the engine with force leaves it there. Stopping with
        // force sets power to 80 and the RotorPower slider to 0.
        Heli.SetPower(1, true);
        Heli.SetEngine(true, true);
        Assert.Equal(130, Heli.power);
        Heli.SetEngine(false, true);
        Assert.Equal(80, Heli.power);
        Assert.Equal(0, Game.Find("RotorPower").GetComponent<UnityEngine.UI.Slider>().value);
    }
}
