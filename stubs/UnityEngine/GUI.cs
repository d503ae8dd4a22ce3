// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// immediate-mode GUI. Nothing is drawn: each call is kept as a line for the start program to print.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static List<string> drawn = new List<string>();
        internal static Vector2? tap;

        public static void Box(Rect rect, GUIContent content, GUIStyle style)
        {
            drawn.Add("box " + rect + ": " + content.text.Replace("\n", "; "));
        }

        public static void DrawTexture(Rect rect, Texture image)
        {
            drawn.Add("texture " + image.width + "x" + image.height + " " + rect);
        }

        public static bool Button(Rect rect, string text) { return Button(rect, text, null); }

        public static bool Button(Rect rect, string text, GUIStyle style)
        {
            drawn.Add("button \"" + text + "\" " + rect);
            // True on each call while tap lies inside the rect; Unity's Button is true only for
            // the mouse-up event over it.
            return tap.HasValue && rect.Contains(tap.Value);
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();
        public int fontSize;

        /// <summary>
        /// Width is ignored, so text never wraps here; Unity wraps to the width when the style
        /// wraps words.
        /// </summary>
        public float CalcHeight(GUIContent content, float width)
        {
            return content.text.Split('\n').Length * (fontSize + 4) + padding.top + padding.bottom;
        }
    }

    public class Texture : Object
    {
        internal int width { get; set; }
        internal int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply() { }
    }

    // Editor drawing: nothing to do here.
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
