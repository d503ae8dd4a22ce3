// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// the frame loop, time, screen, saved prefs and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int frameCount;
        static double fixedTime;

        static IEnumerable<MonoBehaviour> Live()
        {
            return GameObject.Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Live())
                if (m.live && m.gameObject.activeInHierarchy) m.Call(message);
        }

        static void Starts()
        {
            foreach (MonoBehaviour m in Live())
                if (!m.started && m.live) { m.started = true; m.Call("Start"); }
        }

        // Runs one frame of dt real seconds.
        public static void Frame(float dt)
        {
            Object.ProcessDestroys();
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            float scaled = Mathf.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            Time.exactTime += scaled;
            Starts();
            Time.deltaTime = Time.fixedDeltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.exactTime + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = scaled;
            Starts();
            Each("Update");
            foreach (MonoBehaviour m in GameObject.Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                foreach (MonoBehaviour.Routine r in m.routines.ToList())
                    if (m.routines.Contains(r) && r.frame < frameCount && r.wake <= Time.exactTime + 1e-6 && m.gameObject.activeInHierarchy) m.Step(r);
            Each("LateUpdate");
            GUI.drawn.Clear();
            Each("OnGUI");
            GUI.tap = null;
            Object.ProcessDestroys();
        }
    }

    public static class Time
    {
        internal static double exactTime;
        public static float time { get { return (float)exactTime; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 1f / 3;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 in this stub, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Only writes the address to standard output, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    public static class PlayerPrefs
    {
        internal static string path = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    int v;
                    if (parts.Length == 2 && int.TryParse(parts[1], out v)) values[parts[0]] = v;
                }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return Values().TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values()[key] = value; }
        public static void Save() { File.WriteAllLines(path, Values().Select(p => p.Key + "\t" + p.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// GetAxis ignores the axis name and always gives 0, whereas Unity reads the configured input
    /// axes.
    /// </summary>
    public static class Input
    {
        // No gamepad here.
        public static float GetAxis(string axisName) { return 0; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity;
        public static Color fogColor;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
