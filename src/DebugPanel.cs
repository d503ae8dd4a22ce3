/*
 * Draws an on-screen debug overlay. Any script sets a named value through the static Log, and
 * OnGUI draws every value as text in a translucent box across the top, with a small +/- button at
 * top right to show or hide it. When showFPS is set, Update logs the real, minimum and average
 * frame rates every 0.2 s. Sizes scale with screen height relative to 600 pixels.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugPanel : MonoBehaviour {

    public static DebugPanel main;
    private Dictionary<string, object> parameters;
    private Rect rect = new Rect();
    private Rect bRect = new Rect();
    private string report;
    private GUIContent content;
    private GUIStyle style;
    public bool showOnAwake = false;
    private bool isShow;
    private float scale = 1;
    public bool showFPS = true;
    private float fpsUpdateDelay = 0.2f;
    private float fpsTime;
    private int fps;
    private int fpsAvg;
    private int fpsMin = 10000;
    private float fpsDeltaTimeSum;
    private int fpsDeltaTimeCount;
    
    public Color background = new Color(0, 0, 0, 0.7f);
    public Color text = new Color(1, 1, 1, 1);

    void Awake() {
        main = this;
        isShow = showOnAwake;
        // At a screen height of 1200, scale is 2. The toggle button is then a 60-pixel square at
        // the top right, the padding is 6 and the font size is 28.
        scale = 1f * Screen.height / 600f;
        bRect.xMin = Screen.width - 30 * scale;
        bRect.yMin = 0;
        bRect.xMax = Screen.width;
        bRect.yMax = 30 * scale;
        parameters = new Dictionary<string, object>();
        SetStyle();
    }

    void SetStyle() {
        style = new GUIStyle();
        style.alignment = TextAnchor.UpperLeft;
        style.normal.textColor = text;
        Texture2D bg = new Texture2D(1, 1);
        bg.SetPixel(0, 0, background);
        bg.Apply();
        style.normal.background = bg;
        int pad = Mathf.RoundToInt(3 * scale);
        style.padding.bottom = pad;
        style.padding.top = pad;
        style.padding.left = pad;
        style.padding.right = pad;
        style.fontSize = Mathf.RoundToInt(scale * 14);
    }

    public static void Log(string name, object o) {
        if (!main) return;
        // Calls made before Awake has set main are dropped. Logging an existing name overwrites
        // its value, so each name appears once.
        if (!main.parameters.ContainsKey(name)) main.parameters.Add(name, null);
        main.parameters[name] = o;
    }

    void OnGUI() {
        // Nothing is drawn, not even the toggle button, until at least one value has been logged.
        if (parameters.Count == 0) return;
        if (isShow) {
            UpdateReport();
            content = new GUIContent(report);
            rect.xMin = 0;
            rect.xMax = Screen.width;
            rect.yMin = 0;
            // The box spans the full width, and its height is whatever the style needs to fit the
            // whole report at that width.
            rect.yMax = style.CalcHeight(content, rect.xMax) + rect.yMin;
            GUI.Box(rect, content, style);
        }

        if (GUI.Button(bRect, isShow ? "-" : "+")) {
            isShow = !isShow;
        }
    }

    void UpdateReport() {
        report = string.Empty;
        foreach (KeyValuePair<string, object> param in parameters) {
            report += (report != string.Empty ? "\n" : string.Empty) + param.Key + ": " + param.Value.ToString();
        }
    }

    void Update() {
        if (showFPS) {
            fpsDeltaTimeSum += Time.unscaledDeltaTime;
            fpsDeltaTimeCount++;
            // Uses unscaled time so pausing or slowing the game does not distort the readings.
            if (fpsTime + fpsUpdateDelay < Time.unscaledTime) {
                fpsTime = Time.unscaledTime;
                // This real rate comes from the last frame only. A 0.02 s frame gives 50.
                fps = Mathf.RoundToInt(1 / Time.unscaledDeltaTime);
                Log("FPS (real)", fps);
                fpsMin = Mathf.Min(fpsMin, fps);
                Log("FPS (minimum)", fpsMin);
                // The average is frames counted divided by time summed. For example, 90 frames
                // over 1.5 s gives 60.
                fpsAvg = Mathf.RoundToInt(1f * fpsDeltaTimeCount / fpsDeltaTimeSum);
                Log("FPS (average)", fpsAvg);
            }
            // After about 3 s of accumulated frame time the sums reset and the minimum returns to
            // its 10000 sentinel, so both figures follow recent frames.
            if (fpsDeltaTimeSum > 3) {
                fpsDeltaTimeSum = 0;
                fpsDeltaTimeCount = 0;
                fpsMin = 10000;
            }
        }
    }

}
