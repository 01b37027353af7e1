// Stand-in for Unity UI (uGUI), its event system and UnityEvent: widgets hold state and raise their events as Unity's do; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the state of uGUI widgets and raises their UnityEvents when a value really changes,
    /// with no drawing or layout. PointerHost acts as the pointer: Down clears the selection unless
    /// the press lands on the selected Selectable, sends pointer-down to the nearest live handler
    /// up the parent chain and records the press. Up sends pointer-up, and a click only when the
    /// release is over the same click handler. Drag begins a drag on the first move and sends
    /// pointer-up to a different pressed object. Widgets answer only button 0, and only while
    /// active, enabled and interactable.
    /// </summary>
    public enum TextAnchor { MiddleLeft }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Does nothing here; Unity rebuilds canvas layout and meshes at this point.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() { calls.Clear(); }
        internal void Add(Delegate d) { calls.Add(d); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255) };
    }

    public class Selectable : Behaviour, IPointerDownHandler
    {
        bool m_Interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                m_Interactable = value;
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.currentSelectedGameObject = null;
            }
        }
        internal bool Usable => isActiveAndEnabled && m_Interactable;
        public void Select() { if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject; }
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) { if (Usable && eventData.button == 0) Select(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) { if (Usable && eventData.button == 0) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        internal ToggleGroup m_Group;

        public ToggleGroup group
        {
            set { m_Group = value; if (value != null && m_IsOn && isActiveAndEnabled) value.NotifyToggleOn(this); }
        }

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                // ToggleGroup has no allowSwitchOff here, so a group always acts like Unity's with
                // that flag false: turning off the only toggle that is on switches it straight
                // back on, and onValueChanged then gets true.
                if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled
                    && (m_IsOn || !m_Group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) { if (Usable && eventData.button == 0) isOn = !isOn; }
    }

    public class ToggleGroup : Behaviour
    {
        Toggle[] Members() => FindObjectsOfType<Toggle>().Where(t => t.m_Group == this && t.isActiveAndEnabled).ToArray();
        internal bool AnyTogglesOn() => Members().Any(t => t.isOn);
        internal void NotifyToggleOn(Toggle on) { foreach (Toggle t in Members()) if (t != on) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public bool wholeNumbers;
        float m_Min, m_Max = 1, m_Value;
        public float minValue { set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        public float value { get => wholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

        void Set(float v)
        {
            v = Mathf.Clamp(v, m_Min, m_Max);
            if (wholeNumbers) v = Mathf.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public int numberOfSteps;
        float m_Value;
        public float value
        {
            get => numberOfSteps > 1 ? Mathf.Round(m_Value * (numberOfSteps - 1)) / (numberOfSteps - 1) : m_Value;
            // The setter raises no event here, unlike Unity's Scrollbar, whose value setter raises
            // onValueChanged.
            set => m_Value = Mathf.Clamp01(value);
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        string m_Text = "";

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData) { if (eventData.button == 0) Select(); }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text; }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int m_Value;

        public int value
        {
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }
    }

    public class ScrollRect : Behaviour { public float scrollSensitivity = 1; }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize }
        public ScaleMode uiScaleMode;
        public float scaleFactor = 1;
    }

    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public abstract class LayoutGroup : Behaviour
    {
        public TextAnchor childAlignment;
        public RectOffset padding;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public bool childControlWidth = true, childControlHeight = true, childForceExpandWidth = true, childForceExpandHeight = true;
        public bool childScaleWidth, childScaleHeight;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : Behaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        public static bool hostPointerOverUI;
        public static EventSystem current
        {
            get { enabledSystems.RemoveAll(e => e == null); return enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null; }
        }
        public GameObject currentSelectedGameObject { get; internal set; }
        /// <summary>
        /// Returns a flag that the host sets, not the result of a raycast as in Unity.
        /// </summary>
        public bool IsPointerOverGameObject() { return hostPointerOverUI; }
        void OnEnable() { enabledSystems.Add(this); }
        void OnDisable() { enabledSystems.Remove(this); }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
        internal int button; // the mouse button: 0 left, 1 right; widgets answer the left one only
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public enum EventTriggerType { PointerDown, PointerUp }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// Only PointerDown and PointerUp entries can fire here, while Unity's EventTrigger also
        /// answers click, drag, enter and its other event types.
        /// </summary>
        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback?.Invoke(data);
        }
        void IPointerDownHandler.OnPointerDown(PointerEventData d) { Execute(EventTriggerType.PointerDown, d); }
        void IPointerUpHandler.OnPointerUp(PointerEventData d) { Execute(EventTriggerType.PointerUp, d); }
    }

    // The host's pointer: press, release and drag on a UI object as the standalone input module routes them.
    public static class PointerHost
    {
        static PointerEventData data;
        static GameObject over, pressed, dragTarget;
        static bool dragging;

        // A null go is a press over no UI object: it only clears the selection.
        public static bool Click(GameObject go) { return Down(go) && Up(go); }

        public static bool Down(GameObject go, int button = 0)
        {
            if (go != null && !Usable(go)) return false;
            EventSystem es = EventSystem.current;
            if (es != null && Find<Selectable>(go) != es.currentSelectedGameObject) es.currentSelectedGameObject = null;
            data = new PointerEventData(es) { button = button };
            over = go;
            dragging = false;
            pressed = Find<IPointerDownHandler>(go);
            Exec<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            if (pressed == null) pressed = Find<IPointerClickHandler>(go);
            dragTarget = Find<IDragHandler>(go);
            return true;
        }

        public static bool Up(GameObject go)
        {
            if (data == null) return false;
            Exec<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed == Find<IPointerClickHandler>(go)) Exec<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            data = null;
            over = pressed = dragTarget = null;
            return true;
        }

        public static bool Drag(GameObject go, Vector2 delta)
        {
            if ((data == null || over != go) && !Down(go)) return false;
            if (dragTarget == null) return false;
            data.delta = delta;
            if (!dragging)
            {
                dragging = true;
                Exec<IBeginDragHandler>(dragTarget, h => h.OnBeginDrag(data));
                if (pressed != dragTarget) { Exec<IPointerUpHandler>(pressed, h => h.OnPointerUp(data)); pressed = null; }
            }
            Exec<IDragHandler>(dragTarget, h => h.OnDrag(data));
            return true;
        }

        // Click the field and put the text in (onValueChanged).
        public static bool Type(GameObject go, string text)
        {
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null || !Click(go)) return false;
            try { field.text = text; }
            catch (Exception e) { EngineHost.LogException(e); }
            return true;
        }

        public static bool Usable(GameObject go)
        {
            Selectable s = go.activeInHierarchy ? go.GetComponent<Selectable>() : null;
            return go.activeInHierarchy && (s == null || s.interactable);
        }

        static bool Live(Component c) { return c is not Behaviour b || b.isActiveAndEnabled; }

        static GameObject Find<T>(GameObject go) where T : class
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                    if (c is T && Live(c)) return t.gameObject;
            return null;
        }

        static void Exec<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy) return;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T h) || !Live(c)) continue;
                try { call(h); }
                catch (Exception e) { EngineHost.LogException(e); }
            }
        }
    }
}
