// The host's part: runs the frame loop and turns typed commands into mouse and keyboard input,
// printing what changed on the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float Step = 1f / 60f;
    // the pointer's move in pixels gives the "Mouse X"/"Mouse Y" axes times the input manager's default sensitivity
    const float AxisPerPixel = 0.1f;
    // how far the pointer goes from where it pressed before a UI drag begins (the event system's default)
    const float DragThreshold = 10;
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    const string Usage = "commands: click PATH | hold PATH SECONDS | press [PATH] [right] | mouse X Y | release | wheel STEPS | key KEY | keydown KEY | keyup KEY | type PATH TEXT | set PATH VALUE | window WIDTH HEIGHT DPI | wait SECONDS | show [PATH] | quit";

    // the held mouse button (-1 none), what it pressed (null: no object), where, and whether a UI drag began
    static int button = -1;
    static GameObject pressed;
    static bool pressedUI, pressedWorld, dragging;
    static Vector3 pressedAt;
    static bool Held { get { return button >= 0 && Input.GetMouseButton(button); } }

    // the object at PATH from its scene root, e.g. "Canvas/Menu/Quit"; "Row#2" is the second child named Row
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null && t.name == parts[0]))
        {
            Transform t = root;
            for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static Transform Child(Transform parent, string name)
    {
        int n = 1, h = name.LastIndexOf('#');
        if (h > 0 && int.TryParse(name.Substring(h + 1), out n)) name = name.Substring(0, h);
        else n = 1;
        foreach (Transform c in parent) if (c.name == name && --n == 0) return c;
        return null;
    }

    // the path Find takes back: from the second of same-named siblings on, with its number
    public static string PathOf(Transform t)
    {
        if (t.parent == null) return t.name;
        int n = 1;
        for (int i = 0; i < t.GetSiblingIndex(); i++) if (t.parent.GetChild(i).name == t.name) n++;
        return PathOf(t.parent) + "/" + t.name + (n > 1 ? "#" + n : "");
    }

    // one frame; a left button held on a world object drags it (OnMouseDrag) every frame after the press
    static void Frame()
    {
        if (Held && button == 0 && pressedWorld && pressed != null && pressed.activeInHierarchy)
            pressed.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame(Step);
    }

    public static void Frames(float seconds) { for (float t = 0; t < seconds - 1e-5f; t += Step) Frame(); }

    // runs one command line; false once the program quits
    public static bool Execute(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        string arg = w.Length > 1 ? w[1] : "";
        bool ok;
        try { ok = Do(w[0], arg, output); }
        // an unknown key name or a number that is none
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException) { ok = false; }
        if (!ok) output.WriteLine("refused: " + arg);
        Show(output, null, false);
        return !EngineHost.QuitRequested;
    }

    // does one command; false when refused
    static bool Do(string command, string arg, TextWriter output)
    {
        bool ok = true;
        switch (command)
        {
            case "quit":
                Application.Quit();
                break;
            case "wait":
                Frames(Number(arg));
                break;
            case "show":
                GameObject under = arg == "" ? null : Find(arg);
                ok = arg == "" || under != null;
                if (ok) Show(output, under, true);
                break;
            case "mouse":
                string[] xy = arg.Split(' ');
                Mouse(new Vector3(Number(xy[0]), Number(xy[1]), 0));
                break;
            case "press":
                bool right = arg == "right" || arg.EndsWith(" right");
                string on = right ? arg.Substring(0, arg.Length - 5).Trim() : arg;
                ok = Press(on == "" ? null : Find(on), right ? 1 : 0, on == "");
                break;
            case "release":
                ok = Held;
                if (ok) Release();
                break;
            case "wheel":
                Input.mouseScrollDelta = new Vector2(0, Number(arg));
                Frame();
                break;
            case "key":
                Key(arg);
                break;
            case "keydown":
            case "keyup":
                foreach (KeyCode k in Keys(arg)) Input.SetKey(k, command == "keydown");
                Frame();
                break;
            case "window":
                string[] d = arg.Split(' ');
                Screen.MoveToDisplay(int.Parse(d[0]), int.Parse(d[1]), Number(d[2]));
                Frame();
                break;
            case "click":
                ok = Click(Find(arg));
                break;
            case "hold":
                int sp = arg.LastIndexOf(' ');
                ok = sp > 0 && Hold(Find(arg.Substring(0, sp)), Number(arg.Substring(sp + 1)));
                break;
            case "type":
                int ts = arg.IndexOf(' ');
                GameObject field = Find(ts < 0 ? arg : arg.Substring(0, ts));
                ok = field != null && PointerHost.Type(field, ts < 0 ? "" : arg.Substring(ts + 1));
                if (ok) Frame();
                break;
            case "set":
                int ss = arg.LastIndexOf(' ');
                ok = ss > 0 && Set(Find(arg.Substring(0, ss)), arg.Substring(ss + 1));
                break;
            default:
                output.WriteLine(Usage);
                break;
        }
        return ok;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // "ctrl+shift+1": the keys of a combination (an unknown name throws ArgumentException)
    static List<KeyCode> Keys(string combo)
    {
        return combo.Split('+').Select(k => k == "ctrl" ? KeyCode.LeftControl : k == "shift" ? KeyCode.LeftShift : k == "alt" ? KeyCode.LeftAlt : k == "cmd" ? KeyCode.LeftCommand : Input.KeyFromName(k)).ToList();
    }

    public static void Key(string combo)
    {
        List<KeyCode> keys = Keys(combo);
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        Frame();
        // the last key comes up first, then its modifiers, as fingers leave a combination
        for (int i = keys.Count - 1; i >= 0; i--) { Input.SetKey(keys[i], false); Frame(); }
    }

    static bool IsUI(GameObject go) { return go.GetComponent<RectTransform>() != null; }

    // moves the pointer in one frame: the mouse axes get the move; a button held on a UI object drags it
    static void Mouse(Vector3 to)
    {
        Vector3 move = to - Input.mousePosition;
        Input.mousePosition = to;
        Input.SetAxis("Mouse X", move.x * AxisPerPixel);
        Input.SetAxis("Mouse Y", move.y * AxisPerPixel);
        if (Held && pressedUI && move != Vector3.zero && (dragging |= Vector3.Distance(to, pressedAt) >= DragThreshold))
            PointerHost.Drag(pressed, move);
        Frame();
    }

    // presses a mouse button (0 left, 1 right) on an object, or with no object where the pointer is;
    // a world object is pointed at and gets OnMouseDown (left button only, as in the engine)
    static bool Press(GameObject go, int b = 0, bool atPointer = false)
    {
        if (Held || !atPointer && (go == null || !go.activeInHierarchy)) return false;
        bool ui = go != null && IsUI(go);
        if (ui && !PointerHost.Usable(go)) return false;
        EventSystem.hostPointerOverUI = ui;
        if (go != null && !ui) PointAt(go.transform.position);
        button = b; pressed = go; pressedUI = ui; pressedWorld = go != null && !ui; dragging = false;
        pressedAt = Input.mousePosition;
        Input.SetMouseButton(b, true);
        PointerHost.Down(ui ? go : null, b);
        if (pressedWorld && b == 0) go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame(Step);
        return true;
    }

    // lets the held button go: a UI object gets pointer up (and its click), a world object OnMouseUp,
    // and OnMouseUpAsButton while the pointer is still where it pressed
    static void Release()
    {
        Input.SetMouseButton(button, false);
        PointerHost.Up(pressedUI ? pressed : null);
        if (pressedWorld && button == 0 && pressed != null && pressed.activeInHierarchy)
        {
            pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            if (Input.mousePosition == pressedAt) pressed.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }
        button = -1;
        pressed = null;
        EngineHost.Frame(Step);
        EventSystem.hostPointerOverUI = false;
    }

    // presses the mouse on an object, keeps it held for the given time, then releases it
    public static bool Hold(GameObject go, float seconds)
    {
        if (!Press(go)) return false;
        for (float t = Step; t < seconds - 1e-5f; t += Step) Frame();
        Release();
        return true;
    }

    public static bool Click(GameObject go) { return Hold(go, Step); }

    // puts the pointer over a world point, as seen by the main camera or else the first camera that sees it
    public static void PointAt(Vector3 world)
    {
        foreach (Camera c in new[] { Camera.main }.Concat(UnityEngine.Object.FindObjectsOfType<Camera>()))
        {
            if (c == null || !c.enabled) continue;
            Vector3 v = c.WorldToViewportPoint(world);
            if (v.z <= 0 || v.x < 0 || v.x > 1 || v.y < 0 || v.y > 1) continue;
            Input.mousePosition = new Vector3((c.rect.x + v.x * c.rect.width) * Screen.width, (c.rect.y + v.y * c.rect.height) * Screen.height, 0);
            return;
        }
    }

    public static bool Set(GameObject go, string value)
    {
        if (go == null || !PointerHost.Usable(go)) return false;
        try
        {
            if (go.GetComponent<Slider>() is Slider s) s.value = Number(value);
            else if (go.GetComponent<Dropdown>() is Dropdown d) d.value = int.Parse(value);
            else if (go.GetComponent<Toggle>() is Toggle t) t.isOn = bool.Parse(value);
            else return false;
        }
        catch (Exception e) { EngineHost.LogException(e); }
        Frame();
        return true;
    }

    // prints the texts of active UI Text components, the main camera's view and the window: all of them,
    // or only those that changed; under an object, its place and the texts under it
    public static void Show(TextWriter output, GameObject under, bool all)
    {
        Dictionary<string, string> now = new Dictionary<string, string>();
        if (under != null) now[PathOf(under.transform) + " [place]"] = Place(under.transform);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && (under == null || t.transform == under.transform || IsChild(t.transform, under.transform)))
                now[PathOf(t.transform)] = t.text;
        Camera c = Camera.main;
        if (under == null && c != null)
            now["[view]"] = PathOf(c.transform) + " at " + V(c.transform.position) + " turned " + Angles(c.transform.eulerAngles) + " fov " + V(c.fieldOfView);
        if (under == null)
        {
            DisplayInfo d = Screen.mainWindowDisplayInfo;
            IEnumerable<string> scales = UnityEngine.Object.FindObjectsOfType<CanvasScaler>().Where(s => s.uiScaleMode == CanvasScaler.ScaleMode.ConstantPixelSize).Select(s => V(s.scaleFactor)).Distinct();
            now["[window]"] = Screen.width + "x" + Screen.height + " " + Screen.fullScreenMode + " on a " + d.width + "x" + d.height + " display at " + V(Screen.dpi) + " dpi, UI scale " + string.Join(", ", scales);
        }
        foreach (KeyValuePair<string, string> p in now)
            if (all || !shown.TryGetValue(p.Key, out string old) || old != p.Value)
                output.WriteLine(p.Key + ": " + p.Value.Replace("\n", " | "));
        if (under == null) shown = now;
    }

    // a UI object's screen point, where `mouse` puts the pointer on it (its place, moved by its anchored
    // offset at the UI scale), and size; another object's local position, angles and scale
    static string Place(Transform t)
    {
        if (t is RectTransform r)
        {
            CanvasScaler scaler = r.GetComponentInParent<CanvasScaler>();
            Vector3 at = r.position + (Vector3)r.anchoredPosition * (scaler != null ? scaler.scaleFactor : 1);
            return "at " + V(at.x, at.y) + " size " + V(r.sizeDelta.x, r.sizeDelta.y);
        }
        return "at " + V(t.localPosition) + " turned " + Angles(t.localEulerAngles) + " scale " + V(t.localScale);
    }

    // numbers to two decimals (a vector in brackets), with no "-0"; angles to whole degrees
    static string V(params float[] v)
    {
        string[] s = v.Select(x => ((float)Math.Round(x, 2) + 0f).ToString(CultureInfo.InvariantCulture)).ToArray();
        return s.Length == 1 ? s[0] : "(" + string.Join(", ", s) + ")";
    }
    static string V(Vector3 v) { return V(v.x, v.y, v.z); }
    static string Angles(Vector3 e) { return V(Mathf.Round(e.x) % 360, Mathf.Round(e.y) % 360, Mathf.Round(e.z) % 360); }

    static bool IsChild(Transform t, Transform parent) { for (; t != null; t = t.parent) if (t == parent) return true; return false; }

    public static void Run(TextReader input, TextWriter output)
    {
        Show(output, null, true);
        string line;
        while ((line = input.ReadLine()) != null)
            if (!Execute(line, output)) break;
        if (!EngineHost.QuitRequested) Application.Quit();
    }
}
