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
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    const string Usage = "commands: click PATH | hold PATH SECONDS | mouse X Y | key KEY | type PATH TEXT | set PATH VALUE | wait SECONDS | show [PATH] | quit";

    // the object at PATH from its scene root, e.g. "Canvas/Menu/Quit"
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.parent == null && t.name == parts[0]).Select(t => t.gameObject))
        {
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    public static void Frames(float seconds) { EngineHost.Run(seconds, Step); }

    // runs one command line; false once the program quits
    public static bool Execute(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        string arg = w.Length > 1 ? w[1] : "";
        bool ok = true;
        switch (w[0])
        {
            case "quit":
                Application.Quit();
                break;
            case "wait":
                Frames(Number(arg));
                break;
            case "show":
                Show(output, arg == "" ? null : Find(arg), true);
                return true;
            case "mouse":
                string[] xy = arg.Split(' ');
                Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0);
                EngineHost.Frame(Step);
                break;
            case "key":
                Key(arg);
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
                if (ok) EngineHost.Frame(Step);
                break;
            case "set":
                int ss = arg.LastIndexOf(' ');
                ok = ss > 0 && Set(Find(arg.Substring(0, ss)), arg.Substring(ss + 1));
                break;
            default:
                output.WriteLine(Usage);
                return true;
        }
        if (!ok) output.WriteLine("refused: " + arg);
        Show(output, null, false);
        return !EngineHost.QuitRequested;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Key(string combo)
    {
        List<KeyCode> keys = combo.Split('+').Select(k => k == "ctrl" ? KeyCode.LeftControl : k == "shift" ? KeyCode.LeftShift : k == "alt" ? KeyCode.LeftAlt : k == "cmd" ? KeyCode.LeftCommand : Input.KeyFromName(k)).ToList();
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        EngineHost.Frame(Step);
        // the last key comes up first, then its modifiers, as fingers leave a combination
        for (int i = keys.Count - 1; i >= 0; i--) { Input.SetKey(keys[i], false); EngineHost.Frame(Step); }
    }

    static bool IsUI(GameObject go) { return go.GetComponent<RectTransform>() != null; }

    // presses the mouse on an object, keeps it held for the given time, then releases it
    public static bool Hold(GameObject go, float seconds)
    {
        if (go == null || !go.activeInHierarchy) return false;
        bool ui = IsUI(go);
        if (ui && !PointerHost.Usable(go)) return false;
        EventSystem.hostPointerOverUI = ui;
        if (!ui) PointAt(go.transform.position);
        Input.SetMouseButton(0, true);
        if (ui) PointerHost.Down(go); else go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        EngineHost.Frame(Step);
        for (float t = Step; t < seconds - 1e-5f; t += Step)
        {
            if (!ui && go.activeInHierarchy) go.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            EngineHost.Frame(Step);
        }
        Input.SetMouseButton(0, false);
        if (ui) PointerHost.Up(go);
        else if (go.activeInHierarchy)
        {
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }
        EngineHost.Frame(Step);
        EventSystem.hostPointerOverUI = false;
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
        EngineHost.Frame(Step);
        return true;
    }

    // prints the texts of active UI Text components: all of them, or only those that changed
    public static void Show(TextWriter output, GameObject under, bool all)
    {
        Dictionary<string, string> now = new Dictionary<string, string>();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && (under == null || t.transform == under.transform || IsChild(t.transform, under.transform)))
                now[PathOf(t.transform)] = t.text;
        foreach (KeyValuePair<string, string> p in now)
            if (all || !shown.TryGetValue(p.Key, out string old) || old != p.Value)
                output.WriteLine(p.Key + ": " + p.Value.Replace("\n", " | "));
        if (under == null) shown = now;
    }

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
