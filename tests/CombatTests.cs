/*
 * Xunit checks of the combat in missions 2 and 3. Each test opens a mission with Game.Mission and
 * holds it in a using declaration, so it is disposed when the test ends. The test drives the
 * mission with scripted Game.Run commands (wait, tap, press, release, show) and with Game.Hover,
 * then asserts on the returned screen and log text, on the static Missile.count and on the
 * helicopter reached through Helicopter.main.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// The property reads the static each time, so every call sees whichever helicopter
    /// Helicopter.main names at that moment, including after Again rebuilds a mission.
    /// </summary>
    static Helicopter Heli { get { return Helicopter.main; } }

    [Fact]
    public void MissileLockBriefsThenShowsDotFarAndLockNear()
    {
        // The brief appears within 6 seconds. Hovering at x = -60 shows only the dot in the lock's
        // red, x = 0 turns the lock green and shows the missile button, and the same point with 90
        // passed to Hover turns it red again and hides the button.
        using var game = Game.Mission(3);
        Assert.Contains("MissileTargetLock: Destroy the truck", game.Run("wait 6", "show"));
        game.Hover(new Vector3(-60, 30, 0));
        string screen = game.Run("wait 2", "show");
        Assert.Contains("[MissileTargetLock/Dot] " + MissileTargetLock.current.red, screen);
        Assert.DoesNotContain("MissileTargetLock/Lock", screen);
        game.Hover(new Vector3(0, 30, 0));
        screen = game.Run("wait 0.3", "show");
        // Only the start of the colour is matched: red 0 and green 1.
        Assert.Contains("[MissileTargetLock/Lock] RGBA(0.000, 1.000", screen);
        Assert.Contains("[HUD/MissileButton]", screen);
        game.Hover(new Vector3(0, 30, 0), 90);
        screen = game.Run("wait 0.3", "show");
        Assert.Contains("[MissileTargetLock/Lock] " + MissileTargetLock.current.red, screen);
        Assert.DoesNotContain("[HUD/MissileButton]", screen);
    }

    [Fact]
    public void MissileButtonLaunchesAMissileThatHitsAndCompletes()
    {
        using var game = Game.Mission(3);
        // One tap after 7.5 seconds drops the counter from 12 to 11 and leaves one missile in
        // flight. Within 5 more seconds the mission has ended on PostSession and no missile is
        // left.
        Assert.Contains("MISSILE 11", game.Run("wait 7.5", "tap MissileButton", "wait 0.4", "show"));
        Assert.Equal(1, Missile.count);
        Assert.Contains("page: PostSession", game.Run("wait 5", "show"));
        Assert.Equal(0, Missile.count);
    }

    [Fact]
    public void FireRefusesOffTargetOutOfRangeAndWithNoMissilesLeft()
    {
        using var game = Game.Mission(3);
        // Both Fire calls come while the lock is red, first with 90 passed to Hover and then at x
        // = -60, so the stock stays at 12.
        game.Run("wait 7.5");
        game.Hover(new Vector3(0, 30, 0), 90);
        game.Run("wait 0.3");
        MissileTargetLock.current.Fire();
        game.Hover(new Vector3(-60, 30, 0));
        game.Run("wait 0.3");
        MissileTargetLock.current.Fire();
        Assert.Equal(12, Heli.GetMissiles());
        // Thirteen direct emissions from a stock of 12 leave 0, and only 12 missiles exist, so the
        // thirteenth launches nothing.
        for (int i = 0; i < 13; i++) Heli.EmitMissil(Heli.transform);
        Assert.Equal(0, Heli.GetMissiles());
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<Missile>().Length);
    }

    [Fact]
    public void GunFiresEveryTenthOfASecondAndThreeHitsEndTheTarget()
    {
        using var game = Game.Mission(3);
        // The helicopter stands at x = 40 at 12.15, the ground height it has at mission start.
        Heli.transform.position = new Vector3(40, 12.15f, 0);
        ParticleSystem flash = Game.Find("Flash").GetComponent<ParticleSystem>();
        // Holding fire for 0.15 seconds gives two flashes 0.1 seconds apart and names Target3
        // twice in the log, while the HUD stays up. One more press and release makes the third hit
        // and completes the mission.
        string log = game.Run("wait 1", "press Fire", "wait 0.15", "release Fire", "wait 0.5", "show");
        Assert.Equal(2, flash.emitted);
        Assert.Equal(2, log.Split("Target3\n").Length - 1);
        Assert.Contains("page: HUD", log);
        Assert.Contains("page: PostSession", game.Run("press Fire", "release Fire", "show"));
    }

    [Fact]
    public void AggressiveTargetFiresAtOnceInRangeAndItsHitDestroys()
    {
        using var game = Game.Mission(2);
        // Mission 2 has one missile counted right at start. Its hit sounds largeHit within 5
        // seconds and takes health to zero or below, and the retreat message follows within 5 more
        // seconds.
        Assert.Equal(1, Missile.count);
        Assert.Contains("sound: largeHit", game.Run("wait 5"));
        Assert.True(Heli.GetHealth() <= 0);
        Assert.Contains("RetreatMessage: Helicopter destroyed", game.Run("wait 5", "show"));
        // After moving away and waiting a second, the count is 0, so no further missile is
        // counted.
        game.Hover(new Vector3(-60, 30, 0));
        game.Run("wait 1");
        Assert.Equal(0, Missile.count);
    }

    [Fact]
    public void ExpiredMissileExplodesWhereItIs()
    {
        using var game = Game.Mission(2);
        Missile missile = UnityEngine.Object.FindObjectsOfType<Missile>().Single();
        // With lifeTime cut to 0.5, the single missile expires inside the 0.6-second wait: its
        // explosion plays and its velocity is zero. Two seconds later it is destroyed, which the
        // bool test reports as false.
        missile.lifeTime = 0.5f;
        game.Run("wait 0.6");
        Assert.True(missile.explosion.isPlaying);
        Assert.Equal(Vector3.zero, missile.rigidbody.velocity);
        game.Run("wait 2");
        Assert.False(missile);
    }

    [Fact]
    public void RetreatTellsTheCauseAndOkFailsWithoutNewStars()
    {
        using var game = Game.Mission(3);
        // After one MissileDamage message the HUD still shows at 3.9 seconds and the retreat
        // message shows by 4.2. OK then shows the interstitial ad and PostSession with no star.
        Heli.SendMessage("MissileDamage");
        Assert.Contains("page: HUD", game.Run("wait 3.9", "show"));
        Assert.Contains("RetreatMessage: Helicopter destroyed", game.Run("wait 0.3", "show"));
        string screen = game.Run("tap RetreatOK", "show");
        Assert.Contains("ad: interstitial shown", screen);
        Assert.Contains("page: PostSession", screen);
        Assert.DoesNotContain("[PostSession/Star", screen);
    }

    [Fact]
    public void NoMissilesLeftOrFlyingDuringATargetTaskRetreatsOutOfAmmo()
    {
        using var game = Game.Mission(3);
        // All 12 missiles are emitted with a null transform, and after 6 seconds every missile
        // object is destroyed. Nothing is left in stock or in flight, so by 10.5 seconds the
        // retreat reason is out of ammo.
        for (int i = 0; i < 12; i++) Heli.EmitMissil(null);
        game.Run("wait 6");
        foreach (Missile m in UnityEngine.Object.FindObjectsOfType<Missile>()) UnityEngine.Object.Destroy(m.gameObject);
        Assert.Contains("RetreatMessage: Out of ammo", game.Run("wait 4.5", "show"));
    }

    [Fact]
    public void RotorIntoTheTowerCrushesItAndTheFailureFollows()
    {
        using var game = Game.Mission(3);
        // At z = -21.5, moving 2 per second toward -z drives the rotor into the tower within 0.5
        // seconds. The crush sound plays, the rotor is hidden, the engine stops, momentum is 0 and
        // a Debris child appears that is gone 2 seconds later.
        game.Hover(new Vector3(0, 30, -21.5f));
        Heli.rigidbody.velocity = new Vector3(0, 0, -2);
        string log = game.Run("wait 0.5");
        Assert.Contains("sound: crush", log);
        Assert.False(Game.Find("Rotor").activeSelf);
        Assert.False(Heli.engine);
        Assert.Equal(0, Heli.GetMomentums());
        Assert.NotNull(Heli.transform.Cast<Transform>().SingleOrDefault(t => t.name == "Debris"));
        game.Run("wait 2");
        Assert.Null(Heli.transform.Cast<Transform>().SingleOrDefault(t => t.name == "Debris"));
        Assert.Contains("RetreatMessage: Helicopter destroyed", game.Run("wait 2", "show"));
        // OK and then Again start the mission anew, and the rotor is shown again.
        game.Run("tap RetreatOK", "tap Again");
        Assert.True(Game.Find("Rotor").activeSelf);
    }

    [Fact]
    public void AfterAFailureTheNextMissionStartsWithAFreshHelicopter()
    {
        // In mission 2, one emitted missile and 20 seconds lead to the retreat. Again restarts
        // with the rotor sound, 274 m altitude and 12 missiles, and a later switch to mission 1
        // starts with 0 m above ground.
        using var game = Game.Mission(2);
        Heli.EmitMissil(null);
        game.Run("wait 20", "tap RetreatOK");
        string screen = game.Run("tap Again", "wait 1", "show");
        Assert.Contains("sound: rotor", screen);
        Assert.Contains("page: HUD", screen);
        Assert.Contains("ALT 274 m", screen);
        Assert.Contains("MISSILE 12", screen);
        screen = game.Run("wait 20", "tap RetreatOK", "tap Menu", "tap LevelButton1", "tap Start", "wait 5", "show");
        Assert.Contains("page: HUD", screen);
        Assert.Contains("GND 0 m", screen);
    }

    [Fact]
    public void PauseKeepsTheTaskLockAndTheFlight()
    {
        // A 1-second pause at 8 seconds keeps the engine on, the truck brief and the missile
        // button, and a launch still works afterwards.
        using var game = Game.Mission(3);
        game.Run("wait 8", "tap PauseButton", "wait 1");
        string screen = game.Run("tap PauseButton", "show");
        Assert.True(Heli.engine);
        Assert.Contains("MissileTargetLock: Destroy the truck", screen);
        Assert.Contains("[HUD/MissileButton]", screen);
        Assert.Contains("MISSILE 11", game.Run("tap MissileButton", "wait 0.4", "show"));
    }

    [Fact]
    public void AgainRightAfterAWinRunsTheMissionAfresh()
    {
        using var game = Game.Mission(3);
        // Two missile taps and 4 seconds finish the mission, and Again shows the HUD and the brief
        // again. Splitting the output gives two parts, so the ad was shown exactly once, and the
        // prefs file holds the Mission 3 2 key with value 1.
        game.Run("wait 8", "tap MissileButton", "tap MissileButton", "wait 4");
        string screen = game.Run("tap Again", "wait 0.5", "show");
        Assert.Contains("page: HUD", screen);
        Assert.Contains("MissileTargetLock: Destroy the truck", screen);
        Assert.Equal(2, game.Output.Split("interstitial shown").Length);
        Assert.Contains("Mission 3 2\t1", System.IO.File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void FlyingIntoTheWiresDestroysTheHelicopter()
    {
        using var game = Game.Mission(3);
        // At x = -38, moving 4 per second toward -x reaches the wires within 0.5 seconds and takes
        // health to exactly 0.
        game.Hover(new Vector3(-38, 25, 0));
        Heli.rigidbody.velocity = new Vector3(-4, 0, 0);
        game.Run("wait 0.5");
        Assert.Equal(0, Heli.GetHealth());
    }

    [Fact]
    public void OutOfAreaWarnsThenLaunchesAtEveryCheckAndResetsOnReturn()
    {
        // At x = -250 the warning shows within 2 seconds, one missile is counted by 10.5 seconds
        // and a second by 12.5. Back at x = 0 the warning clears, and another 8 seconds outside
        // leave the count at 2.
        using var game = Game.Mission(3);
        GameObject warning = Game.Find("Warning");
        game.Hover(new Vector3(-250, 30, 0));
        game.Run("wait 2");
        Assert.True(warning.activeSelf);
        game.Run("wait 8.5");
        Assert.Equal(1, Missile.count);
        game.Run("wait 2");
        Assert.Equal(2, Missile.count);
        game.Hover(new Vector3(0, 30, 0));
        game.Run("wait 2");
        Assert.False(warning.activeSelf);
        game.Hover(new Vector3(-250, 30, 0));
        game.Run("wait 8");
        Assert.Equal(2, Missile.count);
    }
}
