/*
 * Builds the whole scene in code before the first frame. Each root is made inactive, filled with
 * children and components whose fields are set as an editor would, and only the last loop of Build
 * activates the roots. The helpers build on one another: a plain object, then a UI object with a
 * size, then a button, a message button, a label or a page. World positions put the ground top at
 * height 12. The canvas uses 800 by 600 screen units.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The game's scene, built in code from the classes in src/ with the fields wired as an editor
// would. Art is a blank placeholder: a Renderer with a Material and no mesh.
static class Scene
{
    /// <summary>
    /// Only a RectTransform is passed to the constructor, so a UI object has it as its transform
    /// from the start. Parenting comes before the position, so the position is local to the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 position, params Type[] types)
    {
        var go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        foreach (Type t in types.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The root is switched off before its components are added. It stays off until the final loop
    /// of Build, which skips Prefabs.
    /// </summary>
    static GameObject Root(string name, params Type[] types)
    {
        var go = new GameObject(name, types.Where(t => t == typeof(RectTransform)).ToArray());
        go.SetActive(false);
        foreach (Type t in types.Where(t => t != typeof(RectTransform))) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// x and y are local to the parent; width and height go to sizeDelta.
    /// </summary>
    static GameObject UI(string name, GameObject parent, float x, float y, float width, float height, params Type[] types)
    {
        GameObject go = Make(name, parent, new Vector3(x, y, 0), new[] { typeof(RectTransform) }.Concat(types).ToArray());
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Every button is 80 by 40 with an Image and a Button, followed by any extra types.
    /// </summary>
    static GameObject Button(string name, GameObject parent, float x, float y, params Type[] types)
    {
        return UI(name, parent, x, y, 80, 40, new[] { typeof(Image), typeof(UnityEngine.UI.Button) }.Concat(types).ToArray());
    }

    /// <summary>
    /// ButtonMessage gets the target and message name; every one in this scene targets the Missions
    /// root.
    /// </summary>
    static GameObject Message(string name, GameObject parent, float x, float y, GameObject target, string message)
    {
        GameObject go = Button(name, parent, x, y, typeof(ButtonMessage));
        go.GetComponent<ButtonMessage>().target = target;
        go.GetComponent<ButtonMessage>().message = message;
        return go;
    }

    static Text Label(string name, GameObject parent, float x, float y, string text)
    {
        Text label = UI(name, parent, x, y, 200, 40, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Panel(string name, GameObject canvas, bool active, params Type[] types)
    {
        // Each page is 800 by 600 at its parent's centre and carries a CPanel, which is how
        // UIServer finds it. active only sets the start state: UIServer's Start calls
        // ShowPage("MainMenu"), which passes false to HUD's SetActive too.
        GameObject go = UI(name, canvas, 0, 0, 800, 600, new[] { typeof(CPanel) }.Concat(types).ToArray());
        go.SetActive(active);
        return go;
    }

    static ParticleSystem Particles(GameObject go, bool playOnAwake, bool loop, float duration)
    {
        // The system is returned so it can be stored in a script's field.
        var particles = go.AddComponent<ParticleSystem>();
        particles.playOnAwake = playOnAwake;
        particles.loop = loop;
        particles.duration = duration;
        return particles;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static void StarToggles(GameObject panel)
    {
        // i = 1 gives x = -60 + 60 = 0, so the toggles sit at x 0, 60 and 120, height 100, with
        // task IDs 1 to 3.
        for (int i = 1; i <= 3; i++)
            UI("Star" + i, panel, -60 + 60 * i, 100, 50, 50, typeof(StarToggle), typeof(Image)).GetComponent<StarToggle>().taskID = i;
    }

    // A mission that starts in the air, engine on, and has one target on the ground.
    static Victim TargetMission(GameObject list, int number, float startHeight, float targetX, string brief)
    {
        // The mission holds its start state and one target. The Victim is returned so the caller
        // can set more fields, as Mission2 does with agressive.
        GameObject mission = Make("Mission" + number, list, Vector3.zero, typeof(Mission));
        var start = Make("Start" + number, mission, new Vector3(0, startHeight, 0), typeof(PlayerState)).GetComponent<PlayerState>();
        // Unlike Start1, which keeps the PlayerState defaults, these starts have the engine on and
        // the power bar at 0.12.
        start.engine = true;
        start.powerBar = 0.12f;
        // At height 13.5 the 3-unit box spans 12 to 15, so it rests on the ground top at 12.
        GameObject target = Make("Target" + number, mission, new Vector3(targetX, 13.5f, 0), typeof(Victim));
        Box(target, Vector3.zero, Vector3.one * 3);
        target.GetComponent<Victim>().brefText = brief;
        return target.GetComponent<Victim>();
    }

    public static void Build()
    {
        // Prefabs: templates that are never activated.
        GameObject prefabs = Root("Prefabs");
        // The collider is 20 long along z, the missile's local forward.
        GameObject missile = Make("Missile", prefabs, Vector3.zero, typeof(Missile), typeof(Rigidbody));
        missile.GetComponent<Rigidbody>().useGravity = false;
        Box(missile, Vector3.zero, new Vector3(10, 10, 20));
        // The explosion does not play on awake; the trail plays on awake and loops.
        missile.GetComponent<Missile>().explosion = Particles(Make("Explosion", missile, Vector3.zero), false, false, 1);
        missile.GetComponent<Missile>().trail = Particles(Make("Trail", missile, Vector3.zero), true, true, 1);
        GameObject debris = Make("Debris", prefabs, Vector3.zero, typeof(EffectDestroyer));
        Particles(debris, true, false, 2);
        debris.AddComponent<DeleteOnDisable>();

        // With Screen at 800 by 600, the canvas sits at (400, 300) and is 800 by 600, the same
        // size as each page.
        GameObject canvas = Root("Canvas", typeof(RectTransform));
        canvas.transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);

        // Missions and their tasks.
        GameObject missionsRoot = Root("Missions", typeof(Missions));
        // MissionList carries the Report; Mission1, Mission2 and Mission3 are its children in that
        // order.
        GameObject list = Make("MissionList", missionsRoot, Vector3.zero, typeof(Report));
        GameObject mission1 = Make("Mission1", list, Vector3.zero, typeof(Mission));
        // Start1 is at 12.15, the helicopter's own starting height.
        Make("Start1", mission1, new Vector3(0, 12.15f, 0), typeof(PlayerState));
        var checkpoint = Make("Checkpoint", mission1, new Vector3(30, 25, 0), typeof(Checkpoint)).GetComponent<Checkpoint>();
        checkpoint.briefText = "Fly through the checkpoint";
        checkpoint.checkpoint_raduis = 4;
        checkpoint.timeToTask = 90;
        checkpoint.lockColor = new Color(0, 0.5f, 1, 1);
        var zone = Make("LandingZone", mission1, new Vector3(60, 12, 0), typeof(LandingZone)).GetComponent<LandingZone>();
        zone.briefText = "Land in the zone";
        zone.zone_size = 8;
        zone.timeToTask = 120;
        zone.lockColor = new Color(1, 0.5f, 0, 1);
        // Only Mission2's target is made agressive.
        TargetMission(list, 2, 40, 80, "Destroy the air defence").agressive = true;
        TargetMission(list, 3, 30, 60, "Destroy the truck");
        // The session is switched off on its own, so activating Missions leaves it off.
        GameObject session = Make("Session", missionsRoot, Vector3.zero, typeof(BigBrother));
        session.SetActive(false);
        var guard = session.GetComponent<BigBrother>();
        // The bounds x -200 to 400 and z -200 to 200 cover the ground (x -200 to 200) and the sea
        // bed (x 200 to 400).
        guard.xMin = -200;
        guard.xMax = 400;
        guard.zMin = -200;
        guard.zMax = 200;
        guard.missile = missile.transform;
        var missions = missionsRoot.GetComponent<Missions>();
        missions.misObjects = list.transform;
        missions.sesObjects = session.transform;

        // The world: ground above the water level, a sea bed below it, obstacles and decor.
        GameObject world = Root("World");
        // Centre 6 and height 12 make a solid from 0 to 12 over x and z from -200 to 200.
        Box(Make("Ground", world, Vector3.zero), new Vector3(0, 6, 0), new Vector3(400, 12, 400));
        // x 200 to 400 with its top at 5, so past x = 200 the floor drops by 7.
        Box(Make("SeaBed", world, Vector3.zero), new Vector3(300, 2.5f, 0), new Vector3(200, 5, 400));
        // The tower spans heights 12 to 52, standing on the ground.
        Box(Make("Tower", world, new Vector3(0, 32, -30)), Vector3.zero, new Vector3(10, 40, 10));
        // The wires are a trigger collider, 10 high and 60 long in z.
        Box(Make("Wires", world, new Vector3(-40, 25, 0)), Vector3.zero, new Vector3(1, 10, 60), true);
        Make("Rock", world, new Vector3(2.5f, 12.5f, -3.5f), typeof(Temp), typeof(Renderer));

        // The helicopter; its nose points along +x.
        GameObject heli = Root("Helicopter", typeof(Helicopter), typeof(Rigidbody), typeof(AudioSource));
        // With box centre 0.6 and height 1.5, the bottom is at 12.15 + 0.6 - 0.75 = 12.0, exactly
        // on the ground top.
        heli.transform.localPosition = new Vector3(0, 12.15f, 0);
        heli.GetComponent<Rigidbody>().drag = 0.5f;
        heli.GetComponent<AudioSource>().clip = new AudioClip("rotor");
        // The body box is longest along x, the nose's direction.
        Box(heli, new Vector3(0, 0.6f, 0), new Vector3(4, 1.5f, 2));
        GameObject fast = Make("FastRotor", heli, new Vector3(0, 1.6f, 0), typeof(Renderer));
        // The rotor's collider is a 6 by 6 disc, 0.2 thick, 1.6 above the body.
        GameObject rotorObject = Make("Rotor", heli, new Vector3(0, 1.6f, 0), typeof(Rotor), typeof(Renderer), typeof(Effector));
        Box(rotorObject, Vector3.zero, new Vector3(6, 0.2f, 6));
        rotorObject.GetComponent<Rotor>().fastRen = fast.GetComponent<Renderer>();
        rotorObject.GetComponent<Rotor>().asix = Vector3.up;
        rotorObject.GetComponent<Effector>().crush = debris.transform;
        rotorObject.GetComponent<Effector>().sound = new AudioClip("crush");
        GameObject spawner = Make("MissilSpawner", heli, new Vector3(2.8f, -0.3f, 0));
        // A 90 degree turn about y points the spawner's forward (+z) along +x, the nose; CamB is
        // turned the same way.
        spawner.transform.localRotation = Quaternion.Euler(0, 90, 0);
        GameObject flash = Make("Flash", heli, new Vector3(2.2f, 0.2f, 0));
        Make("Shadow", heli, new Vector3(0, -0.15f, 0), typeof(Shadow), typeof(Renderer));
        GameObject sand = Make("LandingSand", heli, new Vector3(0, -0.15f, 0), typeof(ParticleSystem), typeof(LandingSand));
        sand.GetComponent<LandingSand>().colorTransmission = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1, 1, 1, 0), 0), new GradientColorKey(new Color(0.9f, 0.8f, 0.6f, 1), 1) } };
        sand.GetComponent<LandingSand>().speedTransmission = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        GameObject camB = Make("CamB", heli, new Vector3(2.2f, 0.2f, 0), typeof(Camera));
        camB.transform.localRotation = Quaternion.Euler(0, 90, 0);
        var helicopter = heli.GetComponent<Helicopter>();
        helicopter.rotor = rotorObject.GetComponent<Rotor>();
        // missil is the inactive template under Prefabs, not a live missile.
        helicopter.missil = missile.transform;
        helicopter.missilSpawner = spawner.transform;
        helicopter.flash = Particles(flash, false, false, 0.1f);
        helicopter.smallHit = new AudioClip("smallHit");
        helicopter.largeHit = new AudioClip("largeHit");

        // The cameras: a stand that follows the helicopter, the gunsight and the map camera.
        GameObject cameraRoot = Root("Camera", typeof(CameraOperator));
        GameObject stand = Make("Stand", cameraRoot, Vector3.zero);
        // CamA sits 12 behind and 4 above the stand, pitched 10 degrees down, and starts disabled;
        // CamD is 60 up.
        GameObject camA = Make("CamA", stand, new Vector3(0, 4, -12), typeof(Camera));
        camA.transform.localRotation = Quaternion.Euler(10, 0, 0);
        camA.GetComponent<Camera>().enabled = false;
        GameObject camD = Make("CamD", cameraRoot, new Vector3(0, 60, 0), typeof(Camera));
        var operatorRig = cameraRoot.GetComponent<CameraOperator>();
        operatorRig.target = heli.transform;
        operatorRig.stand = stand.transform;
        operatorRig.camA = camA.GetComponent<Camera>();
        operatorRig.camB = camB.GetComponent<Camera>();
        operatorRig.camD = camD.GetComponent<Camera>();

        // Air density: power 86 hovers a body of mass 1.
        GameObject env = Root("Enviroment", typeof(Enviroment));
        var enviroment = env.GetComponent<Enviroment>();
        // Density holds at 9.81/86, about 0.114, from height 0 to 100, then falls to 0.06 by
        // height 400.
        enviroment.densityByHeight = new AnimationCurve(new Keyframe(0, 9.81f / 86), new Keyframe(100, 9.81f / 86), new Keyframe(400, 0.06f));
        enviroment.light = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0.1f, 0.2f, 0.3f, 1), 0), new GradientColorKey(new Color(0.5f, 0.7f, 0.8f, 1), 1) } };
        enviroment.sun = Make("Sun", env, new Vector3(0, 100, 0), typeof(Light)).GetComponent<Light>();

        GameObject sound = Root("MasterSound", typeof(MasterSound), typeof(AudioSource));
        GameObject debugPanel = Root("DebugPanel", typeof(DebugPanel));
        GameObject listener = Root("MoreGamersListener", typeof(MoreGamersListener), typeof(Example));

        // The canvas: the objects with a CPanel below it are the pages.
        canvas.AddComponent<UIServer>();
        // UIServer was added while the canvas was off; the canvas is activated last of all roots,
        // after every page exists.
        GameObject menu = Panel("MainMenu", canvas, true);
        GameObject levels = UI("Levels", menu, 0, 50, 600, 200);
        for (int i = 0; i < 3; i++)
        {
            // All three level buttons share one name, as do their Star1 to Star3, at x -200, 0 and
            // 200.
            GameObject level = UI("LevelButton", levels, -200 + 200 * i, 0, 120, 120, typeof(Image), typeof(UnityEngine.UI.Button), typeof(LevelButton));
            var button = level.GetComponent<LevelButton>();
            button.uiNumber = Label("Number", level, 0, 0, "");
            button.star1 = UI("Star1", level, -40, -50, 30, 30, typeof(Image));
            button.star2 = UI("Star2", level, 0, -50, 30, 30, typeof(Image));
            button.star3 = UI("Star3", level, 40, -50, 30, 30, typeof(Image));
        }
        // FreeFlight sends FreeFlightMode to the Missions root.
        Message("FreeFlight", menu, 0, -100, missionsRoot, "FreeFlightMode");
        UI("Banner", menu, 0, -250, 400, 90, typeof(MGBanner)).GetComponent<MGBanner>().anchor = new Rect(0.5f, 0, 1, 0.25f);

        GameObject pre = Panel("PreSession", canvas, false);
        UI("Title", pre, 0, 200, 300, 60, typeof(Text), typeof(LevelLabel));
        StarToggles(pre);
        Message("Start", pre, 100, -150, missionsRoot, "StartLevel");
        // Back switches pages through its onClick listener, which the tap command invokes.
        Button("Back", pre, -100, -150).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => UIServer.main.ShowPage("MainMenu"));

        // ExternalUIElement gets the map camera and the helicopter.
        GameObject hud = Panel("HUD", canvas, true, typeof(ExternalUIElement), typeof(Interstitial), typeof(HUDInput));
        hud.GetComponent<ExternalUIElement>().elements = new[] { camD, heli };
        GameObject dash = UI("Dashboard", hud, 0, 260, 800, 80, typeof(Dashboard));
        var dashboard = dash.GetComponent<Dashboard>();
        // Seven labels 110 apart, from x -330 to 330.
        dashboard.hspeed = Label("HSPD", dash, -330, 0, "");
        dashboard.speed = Label("SPD", dash, -220, 0, "");
        dashboard.alt = Label("ALT", dash, -110, 0, "");
        dashboard.gnd = Label("GND", dash, 0, 0, "");
        dashboard.mmts = Label("MMTS", dash, 110, 0, "");
        dashboard.missiles = Label("MISSILE", dash, 220, 0, "");
        dashboard.timer = Label("TIMER", dash, 330, 0, "");
        // The RotorPower slider is both a HUD control and the dashboard's slider.
        GameObject power = UI("RotorPower", hud, 350, 0, 40, 300, typeof(Slider), typeof(HUDControl));
        power.GetComponent<HUDControl>().type = "RotorPower";
        dashboard.slider = power.GetComponent<Slider>();
        // The button is named Engine, but its control type is EnginePower.
        Button("Engine", hud, 250, 150, typeof(HUDControl)).GetComponent<HUDControl>().type = "EnginePower";
        Button("TurnLeft", hud, -350, -250, typeof(HUDControl)).GetComponent<HUDControl>().type = "TurnLeft";
        Button("TurnRight", hud, -250, -250, typeof(HUDControl)).GetComponent<HUDControl>().type = "TurnRight";
        Button("Fire", hud, 250, -250, typeof(HUDControl)).GetComponent<HUDControl>().type = "Fire";
        GameObject wheel = UI("Wheel", hud, -250, -120, 200, 200, typeof(Image), typeof(VirtualStick));
        wheel.GetComponent<VirtualStick>().ID = "Wheel";
        wheel.GetComponent<VirtualStick>().thumb = UI("Thumb", wheel, 0, 0, 60, 60, typeof(Image)).transform;
        Button("MissileButton", hud, 250, -150, typeof(FireButton));
        Button("CameraChange", hud, 350, 200, typeof(CameraChange));
        // The out-of-area warning is a HUD label given to BigBrother and hidden at the start.
        guard.warning = Label("Warning", hud, 0, 100, "Out of the area! Return now").gameObject;
        guard.warning.SetActive(false);
        // The label is the Text on the lock's own object; its Lock image is a child, like the one
        // under MissileTargetLock with the same name.
        GameObject lockObject = UI("TargetLock", hud, 0, 0, 300, 80, typeof(Text), typeof(TargetLock));
        var targetLock = lockObject.GetComponent<TargetLock>();
        targetLock.label = lockObject.GetComponent<Text>();
        targetLock.lockS = UI("Lock", lockObject, 0, 0, 60, 60, typeof(Image)).GetComponent<Image>();
        targetLock.infoPosition = 0.3f;
        GameObject missileLockObject = UI("MissileTargetLock", hud, 0, 0, 300, 80, typeof(Text), typeof(MissileTargetLock));
        var missileLock = missileLockObject.GetComponent<MissileTargetLock>();
        missileLock.lockS = UI("Lock", missileLockObject, 0, 0, 60, 60, typeof(Image)).GetComponent<Image>();
        missileLock.dotS = UI("Dot", missileLockObject, 0, 0, 10, 10, typeof(Image)).GetComponent<Image>();
        missileLock.green = new Color(0, 1, 0, 1);
        missileLock.red = new Color(1, 0, 0, 1);
        missileLock.infoPosition = 0.3f;

        GameObject tutorial = Panel("Tutorial", canvas, false, typeof(Tutorial));
        string[] stages = { "Tap Engine to start the rotor", "Slide RotorPower up to climb", "Drag Wheel to fly", "Follow the marks to the task" };
        // All four stage labels sit at the same spot, (0, 150).
        for (int i = 0; i < stages.Length; i++) Label("Stage" + (i + 1), tutorial, 0, 150, stages[i]);

        // Pause lies under HUD, so ShowPage("Pause") also passes true to HUD's SetActive. Its
        // CPanel names the 0.5 s show and hide clips.
        GameObject pause = Panel("Pause", hud, false, typeof(Animation));
        pause.GetComponent<CPanel>().show = "show";
        pause.GetComponent<CPanel>().hide = "hide";
        pause.GetComponent<Animation>().Add("show", 0.5f);
        pause.GetComponent<Animation>().Add("hide", 0.5f);
        Label("Paused", pause, 0, 0, "Paused");

        GameObject retreat = Panel("Retreat", canvas, false);
        // Missions gets the retreat text label; RetreatOK sends LevelFailed.
        missions.retreatMessage = Label("RetreatMessage", retreat, 0, 50, "");
        Message("RetreatOK", retreat, 0, -100, missionsRoot, "LevelFailed");

        GameObject post = Panel("PostSession", canvas, false);
        UI("Result", post, 0, 200, 300, 60, typeof(Text), typeof(LevelLabel));
        StarToggles(post);
        Message("Again", post, 100, -150, missionsRoot, "StartLevel");
        Button("Menu", post, -100, -150).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => UIServer.main.ShowPage("MainMenu"));

        // The pause button sits on the canvas outside every page, so ShowPage never switches it.
        Button("PauseButton", canvas, 370, 270, typeof(PauseButton));

        // Prefabs is left out, so the templates stay off; the session also stays off because it
        // was switched off itself.
        foreach (GameObject root in new[] { missionsRoot, world, heli, cameraRoot, env, sound, debugPanel, listener, canvas })
            root.SetActive(true);
    }
}
