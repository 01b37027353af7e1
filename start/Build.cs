// Small helpers for the scene builders: objects, UI widgets and their inspector wiring in code.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        // SetParent with worldPositionStays false keeps the object's local values, so a new child
        // starts at its parent's origin.
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject g = Obj(name, parent, active);
        // Replaces the plain Transform; the Text, Image and Selectable components the helpers
        // below add sit on it.
        g.AddComponent<RectTransform>();
        return g;
    }

    public static Canvas Canvas(string name)
    {
        GameObject g = UI(name, null);
        g.AddComponent<CanvasScaler>();
        return g.AddComponent<Canvas>();
    }

    public static Camera Camera(string name, Transform parent = null, bool main = false)
    {
        Camera c = Add<Camera>(name, parent);
        // The "MainCamera" tag is what Camera.main looks up.
        if (main) c.gameObject.tag = "MainCamera";
        return c;
    }

    public static EventSystem EventSystem() { return Add<EventSystem>("EventSystem"); }

    public static Text Text(Transform parent, string name, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(Transform parent, string name, UnityAction onClick = null, string label = null)
    {
        GameObject g = UI(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        // The label is a child named "Text". Callers find it by that name, so they pass "" rather
        // than null when they fill it in later.
        if (label != null) Text(g.transform, "Text", label);
        return b;
    }

    public static Toggle Toggle(Transform parent, string name, bool on = false, ToggleGroup group = null)
    {
        Toggle t = UI(name, parent).AddComponent<Toggle>();
        t.group = group;
        t.isOn = on;
        return t;
    }

    public static InputField Input(Transform parent, string name)
    {
        InputField f = UI(name, parent).AddComponent<InputField>();
        // The field shows its text in a child Text, also named "Text".
        f.textComponent = Text(f.transform, "Text");
        return f;
    }

    public static GameObject Panel(Transform parent, string name, bool active = true)
    {
        GameObject g = UI(name, parent, active);
        g.AddComponent<Image>();
        return g;
    }
}
