/*
 * Checks the camera rig, the switch between air and water, the banner listener, the interstitial
 * ad, the debug fps panel and the editor menu commands. Each test builds its own Game and mostly
 * reads public fields of singletons after advancing time with "wait". Vectors are compared through
 * ToString, so differences below its rounding do not fail.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ViewTests
{
    static CameraOperator Rig { get { return CameraOperator.main; } }

    [Fact]
    public void CameraChangeSwitchesAndTheLocksProjectThroughTheCameraInUse()
    {
        using var game = Game.Mission(1);
        // A mission starts on camB.
        Assert.Equal(Rig.camB, Rig.GetCurrentCamera());
        game.Run("tap CameraChange");
        Assert.True(Rig.camA.enabled && !Rig.camB.enabled);
        Assert.Equal(Rig.camA, Rig.GetCurrentCamera());
        game.Run("tap CameraChange");
        Assert.Equal(Rig.camB, Rig.GetCurrentCamera());
        Rig.camB.enabled = false;
        // Disabling camB by hand does not change the answer, so the current camera follows the
        // last switch, not the enabled flag.
        Assert.Equal(Rig.camB, Rig.GetCurrentCamera());
    }

    [Fact]
    public void StandFollowsTheHeadingOfTravelAndMapCameraTheHeading()
    {
        using var game = new Game();
        Assert.False(Rig.camD.gameObject.activeInHierarchy);
        game.Run("tap LevelButton3", "tap Start", "wait 1");
        Assert.True(Rig.camD.gameObject.activeInHierarchy);
        // Precision 0 compares the stand's yaw after rounding to a whole degree.
        Assert.Equal(88, Rig.stand.eulerAngles.y, 0);
        Helicopter.main.transform.rotation = Quaternion.Euler(0, 30, 0);
        game.Run("wait 0.1");
        // Turned to heading 30, the map camera looks straight down at yaw 120 within 0.1 s, and
        // the rig sits at the helicopter's position.
        Assert.Equal(new Vector3(90, 120, 0).ToString(), Rig.camD.transform.eulerAngles.ToString());
        Assert.Equal(Helicopter.main.transform.position.ToString(), Rig.transform.position.ToString());
        game.Run("wait 1");
        // The stand lags behind the heading: from 88 it reaches about 118, the 30-degree turn,
        // after one more second.
        Assert.InRange(Rig.stand.eulerAngles.y, 117.5f, 118.5f);
    }

    [Fact]
    public void DivingBelowTheWaterSwitchesToWaterAndSurfacingRestores()
    {
        using var game = new Game();
        game.Run("tap LevelButton3", "tap Start", "tap CameraChange", "wait 1");
        // Test heights: y 10 is taken below the water, and y 20 above it.
        Helicopter.main.transform.position = new Vector3(300, 10, 0);
        game.Run("drag Wheel 0 80", "wait 0.3");
        Enviroment water = Enviroment.main;
        Assert.Equal(water.wFogDensity, RenderSettings.fogDensity);
        Assert.Equal(water.wFogColor, RenderSettings.fogColor);
        Assert.Equal(CameraClearFlags.SolidColor, Rig.camA.clearFlags);
        Assert.Equal(CameraClearFlags.SolidColor, Rig.camD.clearFlags);
        Assert.Equal(water.wBackgroundColor, Rig.camA.backgroundColor);
        Assert.Equal(5, Helicopter.main.rigidbody.drag);
        Assert.Equal(0.5f, Helicopter.main.rigidbody.angularDrag);
        Assert.Equal(0, Helicopter.main.keyMap["front"]);
        // Underwater, the sun colour is sampled from the gradient at the ratio of height to water
        // level.
        Assert.Equal(water.light.Evaluate(Helicopter.main.transform.position.y / water.waterLevel), water.sun.color);
        Helicopter.main.transform.position = new Vector3(300, 20, 0);
        game.Run("wait 0.1");
        Assert.Equal(water.nFogDensity, RenderSettings.fogDensity);
        Assert.Equal(CameraClearFlags.Skybox, Rig.camA.clearFlags);
        Assert.Equal(CameraClearFlags.Skybox, Rig.camD.clearFlags);
        Assert.Equal(0.5f, Helicopter.main.rigidbody.drag);
        Assert.Equal(water.sunLight, water.sun.color);
        // Air density is lower at greater height.
        Assert.True(water.GetAirDensity(350) < water.GetAirDensity(50));
    }

    [Fact]
    public void BannerShowsOnMainMenuOnlyAndItsTapOpensTheAddress()
    {
        using var game = new Game();
        MoreGamersListener first = MoreGamersListener.main;
        // A second listener does not replace the first as main.
        new GameObject("Listener", typeof(MoreGamersListener));
        Assert.Same(first, MoreGamersListener.main);
        string screen = game.Run("show");
        Assert.Contains("gui: texture 320x50 (200, 0, 400, 90)", screen);
        // A tap inside the banner rectangle prints the click address.
        Assert.Equal("open: " + MoreGamers.Instance.clickURL + "\n", game.Run("tap 300 50"));
        Assert.DoesNotContain("texture", game.Run("tap LevelButton1", "show"));
        // Off the main menu the banner is not drawn, so the same tap prints nothing.
        Assert.Equal("", game.Run("tap 300 50"));
        // With the private texture cleared, nothing is drawn even with show set, until returning
        // to the main menu shows a 468x60 texture.
        typeof(MoreGamersListener).GetField("m_bannerTexture", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MoreGamersListener.main, null);
        MoreGamersListener.main.show = true;
        Assert.DoesNotContain("texture", game.Run("wait 0.1", "show"));
        Assert.Contains("gui: texture 468x60", game.Run("tap Back", "show"));
    }

    [Fact]
    public void InterstitialLoadsWhenTheHudShowsButNotAfterAPause()
    {
        using var game = new Game();
        Assert.Contains("ad: interstitial loaded", game.Run("tap FreeFlight"));
        // Pausing and resuming returns to the HUD without loading another interstitial.
        Assert.DoesNotContain("ad: interstitial", game.Run("tap PauseButton", "tap PauseButton"));
    }

    [Fact]
    public void DebugPanelShowsTheFpsValuesOnPlusAndHidesOnMinus()
    {
        using var game = new Game();
        Assert.DoesNotContain("gui: button \"+\"", game.Run("show"));
        // The button only appears after 0.2 s.
        Assert.Contains("gui: button \"+\" (770, 0, 30, 30)", game.Run("wait 0.2", "show"));
        // The tap at (790, 10) falls inside the button's 770–800 by 0–30 rectangle. With fixed
        // 1/60 s frames, all three readings are 60.
        Assert.Contains("gui: box (0, 0, 800, 60): FPS (real): 60; FPS (minimum): 60; FPS (average): 60", game.Run("tap 790 10", "show"));
        Assert.DoesNotContain("gui: box", game.Run("tap 790 10", "show"));
    }

    [Fact]
    public void EditorMenusLogBriefsRoundAndDivide()
    {
        using var game = new Game();
        Assert.Equal("0.1) Fly through the checkpoint\n0.2) Land in the zone\n1.1) Destroy the air defence\n2.1) Destroy the truck\n\n", game.Run("menu MissionList Log"));
        game.Run("menu Rock Make Round", "menu Checkpoint TMP");
        // Make Round leaves the rock at local (2, 12, -4), and TMP puts the checkpoint at (10, 25,
        // 0).
        Assert.Equal(new Vector3(2, 12, -4).ToString(), Game.Find("Rock").transform.localPosition.ToString());
        Assert.Equal(new Vector3(10, 25, 0).ToString(), Game.Find("Checkpoint").transform.position.ToString());
    }
}
