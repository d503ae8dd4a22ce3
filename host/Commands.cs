/*
 * Reads one text command at a time and drives the scene as a player or the editor would: taps at
 * screen coordinates, presses, releases, drags and slider moves on objects found by name,
 * context-menu calls, waits, and a dump of what the screen shows. Run splits the line and reports
 * unreadable input. Execute picks the action by its first word and word count, sends the matching
 * pointer events and then advances the engine one frame. The dragged field carries a drag from one
 * command to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The typed commands: touches, the editor's menu and what the screen would show.
static class Commands
{
    /// <summary>
    /// Every frame a command runs is this long, that is 60 frames per second.
    /// </summary>
    const float frame = 1f / 60;
    /// <summary>
    /// The object the current drag began on; it stays set across commands until a release on that
    /// same object.
    /// </summary>
    static GameObject dragged;

    /// <summary>
    /// The object itself and all its descendants, inactive ones included, since
    /// GetComponentsInChildren with true also returns the object's own Transform.
    /// </summary>
    static IEnumerable<GameObject> All(GameObject go)
    {
        return go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject);
    }

    /// <summary>
    /// Returns the first object with exactly that name, or null. With several of one name, such as
    /// the three LevelButton objects, only the first found is reached. Inactive objects count only
    /// when inactive is true.
    /// </summary>
    internal static GameObject Find(string name, bool inactive = false)
    {
        return GameObject.roots.ToList().SelectMany(All).FirstOrDefault(g => g.name == name && (inactive || g.activeInHierarchy));
    }

    // As on a touch screen, a hidden image or a disabled button is not hit.
    static GameObject Hit(string name)
    {
        GameObject go = Find(name);
        if (go == null) return null;
        Image image = go.GetComponent<Image>();
        UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
        // An object with neither an Image nor a Button is always hit.
        return (image && !image.enabled) || (button && !button.interactable) ? null : go;
    }

    static void Send<T>(GameObject go, Action<T> call)
    {
        foreach (T handler in go.GetComponents<T>()) MonoBehaviour.Invoke(() => { call(handler); return null; });
    }

    static float Number(string text)
    {
        // Invariant culture, so "0.5" reads the same on any machine; bad text throws
        // FormatException, which Run reports.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static void Run(string line)
    {
        // Extra spaces and tabs are harmless, and a blank line does nothing.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            Execute(w);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            // Too few words (for instance "wait" with no number, which reads w[1]) or a number
            // that will not parse ends here; any other exception is not caught.
            Console.WriteLine("cannot read: " + line.Trim());
        }
    }

    static void Execute(string[] w)
    {
        var data = new PointerEventData();
        GameObject go = null;
        // With two more words, tap is a screen tap at x and y; with one, it is a tap on an object,
        // handled further down. Frame clears GUI.tap at the end of a frame, so only the first
        // frame's OnGUI sees it.
        if (w[0] == "tap" && w.Length == 3)
        {
            GUI.tap = new Vector2(Number(w[1]), Number(w[2]));
            Engine.Frame(frame);
            Engine.Frame(frame);
            return;
        }
        if (w[0] == "wait")
        {
            // "wait 1.5" runs 90 frames; zero or a negative number runs none.
            for (int i = Mathf.RoundToInt(Number(w[1]) * 60); i > 0; i--) Engine.Frame(frame);
            return;
        }
        if (w[0] == "show" && w.Length == 1)
        {
            Show();
            return;
        }
        if (w[0] == "menu")
        {
            Menu(w[1], string.Join(" ", w.Skip(2)));
            return;
        }
        // Object commands need an exact count: drag name dx dy, slide name value, and the name
        // alone for tap, press and release.
        if (!new[] { "tap", "press", "release", "drag", "slide" }.Contains(w[0]) || w.Length != (w[0] == "drag" ? 4 : w[0] == "slide" ? 3 : 2))
            throw new FormatException();
        // Release looks up by name only, so it still reaches a button hidden or disabled since its
        // press.
        go = w[0] == "release" ? Find(w[1]) : Hit(w[1]);
        if (go == null)
        {
            Console.WriteLine("nothing to " + w[0] + " named " + w[1]);
            // A missing object runs no frame.
            return;
        }
        data.position = go.transform.position;
        switch (w[0])
        {
            case "tap":
                Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                Send<IInitializePotentialDragHandler>(go, h => h.OnInitializePotentialDrag(data));
                Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                if (go.GetComponent<UnityEngine.UI.Button>()) go.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                break;
            case "press":
                // No up event is sent, so the object stays held until a release command.
                Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                Send<IInitializePotentialDragHandler>(go, h => h.OnInitializePotentialDrag(data));
                break;
            case "release":
                // True only when the last drag began on this object; only then does the drag end
                // and dragged clear.
                data.dragging = dragged == go;
                Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                if (data.dragging)
                {
                    dragged = null;
                    Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
                }
                break;
            case "drag":
                // The first drag on an object only begins the drag; OnDrag comes from the next
                // drag on it. So "drag Wheel 50 0" must be given twice to both begin and move.
                data.position = go.transform.position + new Vector3(Number(w[2]), Number(w[3]), 0);
                if (dragged != go)
                {
                    dragged = go;
                    Send<IInitializePotentialDragHandler>(go, h => h.OnInitializePotentialDrag(data));
                    Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
                }
                else Send<IDragHandler>(go, h => h.OnDrag(data));
                break;
            case "slide":
                // Slide on an object without a Slider is reported as unreadable; the value is set
                // with no pointer events.
                if (!go.GetComponent<Slider>()) throw new FormatException();
                go.GetComponent<Slider>().value = Number(w[2]);
                break;
        }
        Engine.Frame(frame);
    }

    static void Menu(string name, string item)
    {
        GameObject go = Find(name, true);
        MethodInfo method = null;
        MonoBehaviour owner = null;
        // Every MonoBehaviour's instance methods, public or not, are checked; when several carry
        // the item, the last found wins.
        foreach (MonoBehaviour m in go == null ? new MonoBehaviour[0] : go.GetComponents<MonoBehaviour>())
            foreach (MethodInfo mi in m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (mi.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item)) { method = mi; owner = m; }
        if (method == null) Console.WriteLine("no menu " + item + " on " + name);
        else MonoBehaviour.Invoke(() => method.Invoke(owner, null));
    }

    static void Show()
    {
        // Each active object under Canvas prints as parent/name. Text appears on one line and an
        // enabled Image in brackets, each with its colour unless opaque white. GUI lines are what
        // OnGUI drew in the latest frame.
        Console.WriteLine("page: " + UIServer.main.GetCurrentPage());
        GameObject canvas = Find("Canvas");
        foreach (GameObject go in All(canvas).Where(g => g.activeInHierarchy && g != canvas))
        {
            string name = go.transform.parent.name + "/" + go.name;
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            if (text && text.enabled) Console.WriteLine(name + ": " + text.text.Replace("\n", " ").Trim() + Tint(text.color));
            if (image && image.enabled) Console.WriteLine("[" + name + "]" + Tint(image.color));
        }
        foreach (string drawn in GUI.drawn) Console.WriteLine("gui: " + drawn);
    }

    static string Tint(Color c)
    {
        // Only exact opaque white gives nothing; the checkpoint's lock colour (0, 0.5, 1, 1) would
        // be appended.
        return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " " + c;
    }
}
