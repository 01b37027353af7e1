// Stand-in for the engine's player loop: the host's side of the engine (frames, lifecycle
// messages, coroutines, destruction, Instantiate's copy, scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();
        static int deferDepth;
        static bool inFrame;
        internal static int pendingScene = -1;
        internal static bool InFrame { get { return inFrame; } }

        public static readonly List<string> Errors = new List<string>();
        public static int ErrorCount { get { return Errors.Count; } }
        public static bool QuitRequested;

        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); deferred.Clear(); pendingDestroy.Clear(); running.Clear();
            Errors.Clear(); QuitRequested = false; pendingScene = -1; deferDepth = 0; inFrame = false;
            SceneManager.current = new Scene { buildIndex = -1 };
            Time.Reset(); Input.Reset(); Screen.Reset(); EventSystems.EventSystem.hostPointerOverUI = false;
        }

        public static void Frame(float dt)
        {
            inFrame = true;
            Time.Advance(dt);
            // the player's own key: Alt+Enter switches between full screen and a window
            if ((Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) && Input.GetKeyDown(KeyCode.Return)) Screen.fullScreen = !Screen.fullScreen;
            foreach (MonoBehaviour mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start", null); }
            // FixedUpdate runs exactly once per frame here, whatever dt is, unlike Unity, which
            // runs it zero or more times per frame at its fixed timestep.
            Message("FixedUpdate");
            // the physics step: rigidbodies, then trigger messages
            Rigidbody.Step(dt);
            Physics.StepTriggers();
            Message("Update");
            StepCoroutines(false);
            Message("LateUpdate");
            StepCoroutines(true);
            inFrame = false;
            foreach (Object o in pendingDestroy.ToArray()) Destroy(o, true);
            pendingDestroy.Clear();
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; SceneManager.LoadScene(s); }
            Input.EndFrame();
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour mb in Live()) if (mb.started) Call(mb, name, null);
        }

        // enabled behaviours of active objects, in execution order
        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
            return Sorted(list).Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy).ToList();
        }

        static IEnumerable<MonoBehaviour> Sorted(IEnumerable<MonoBehaviour> list) { return list.OrderBy(mb => Order(mb.GetType())).ThenBy(mb => mb.id); }
        static int Order(Type t)
        {
            if (!orders.TryGetValue(t, out int o))
                orders[t] = o = (t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() as DefaultExecutionOrder)?.order ?? 0;
            return o;
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out MethodInfo m)) return m;
            for (Type b = t; b != null && m == null; b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }

        // calls a message by name; false when the component has no such method
        internal static bool Call(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour mb)) return false;
            MethodInfo m = arg == null ? null : FindMethod(c.GetType(), name, 1);
            object[] a = m == null ? null : new[] { arg };
            if (m == null) m = FindMethod(c.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                if (m.Invoke(c, a) is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            catch (ArgumentException ex) { LogException(ex); }
            return true;
        }

        public static void LogException(Exception ex) { Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace); }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (deferDepth > 0) deferred.Add(mb);
            else if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.enableNotified && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enableNotified = true; Call(mb, "OnEnable", null); }
        }

        static void Sleep(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.coroutines) co.done = true;
            if (mb.enableNotified) { mb.enableNotified = false; Call(mb, "OnDisable", null); }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (deferDepth > 0 || go.activeInHierarchy == was) return;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Subtree(go.transform, list);
            foreach (MonoBehaviour mb in list)
                if (was) Sleep(mb);
                else if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Subtree(Transform t, List<MonoBehaviour> list)
        {
            list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (Transform c in t.children.ToArray()) if (c.gameObject.activeSelf) Subtree(c, list);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || deferDepth > 0 || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            // Disabling a behaviour ends its coroutines in this stub, because Sleep marks them
            // done. In Unity, setting enabled to false leaves coroutines running, and only
            // deactivating the GameObject or destroying the behaviour stops them.
            if (mb.enabled) Wake(mb); else Sleep(mb);
        }

        internal static IEnumerable<Object> Find(Type t, bool includeInactive)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || !includeInactive && !g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray()) if (t.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static void Destroy(Object o, bool immediate)
        {
            if (o == null) return;
            // Outside Frame, Destroy takes effect at once in this stub, as DestroyImmediate would
            // in Unity, where Destroy waits until after the current update loop.
            if (!immediate && inFrame) { pendingDestroy.Add(o); return; }
            if (o is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToArray()) Destroy(c.gameObject, true);
                foreach (Component c in go.components.ToArray()) Gone(c);
                go.destroyed = true;
                go.transform.m_Parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c && !(c is Transform)) { Gone(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void Gone(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy) Sleep(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
                foreach (Coroutine co in mb.coroutines) co.done = true;
            }
            c.destroyed = true;
        }

        // runs a scene builder: objects made meanwhile get Awake/OnEnable together, in execution order
        internal static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            List<MonoBehaviour> list = Sorted(deferred).ToList();
            deferred.Clear();
            foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void UnloadScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.dontDestroy) Destroy(g, true);
        }

        internal static void Quit()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy) g.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            // Quitting only raises this flag for the host in this stub, unlike a Unity player,
            // which shuts down.
            QuitRequested = true;
        }

        // coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = mb, methodName = name };
            co.stack.Push(routine);
            mb.coroutines.Add(co);
            running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.frame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); moved = false; co.stack.Clear(); }
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e) { co.stack.Push(e); continue; }
                co.waitFor = y;
                return;
            }
            co.owner.coroutines.Remove(co);
            running.Remove(co);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; running.Remove(co); co.owner.coroutines.Remove(co); continue; }
                bool eof = co.waitFor is WaitForEndOfFrame;
                if (endOfFrame != eof) continue;
                if (co.waitFor is Coroutine other && !other.done) continue;
                // Any yielded value other than an enumerator, an unfinished Coroutine or
                // WaitForEndOfFrame resumes on the next frame's Update pass in this stub. It does
                // not wait for time or for the fixed step, unlike Unity, which honours what the
                // yielded instruction asks for.
                if (!endOfFrame && co.frame == Time.frameCount) continue;
                Advance(co);
            }
        }

        // Instantiate: a deep copy of a hierarchy whose inner references point into the copy
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneObject(src, map);
                copy.name = src.name + "(Clone)";
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
                foreach (KeyValuePair<Object, Object> p in map.ToArray())
                    if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
            }
            finally { deferDepth--; }
            List<MonoBehaviour> list = Sorted(deferred).ToList();
            deferred.Clear();
            foreach (MonoBehaviour mb in list) if (mb.gameObject.activeInHierarchy) Wake(mb);
            return map[original];
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            foreach (Component c in src.components)
                map[c] = c is Transform && c.GetType() == typeof(Transform) ? g.transform : g.AddComponent(c.GetType());
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Transform child in src.transform.children) CloneObject(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static bool Serialized(FieldInfo f, bool stub)
        {
            return !f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (stub || f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Transform) && b != typeof(Object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f, b.Assembly == typeof(Object).Assembly)) yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            // Delegates are copied here and pointed at the copy, unlike Unity's Instantiate, whose
            // serializer does not carry plain delegate fields into the copy.
            if (v is Delegate d) return Rebind(d, map);
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object x in list) r.Add(CloneValue(x, map, depth + 1));
                return r;
            }
            if (t.IsValueType || t.IsSerializable || t.Assembly == typeof(Object).Assembly)
            {
                object r = memberwise.Invoke(v, null);
                if (!t.IsValueType || t.Assembly != typeof(Object).Assembly)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsStatic) f.SetValue(r, CloneValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        // a listener on a copied object calls into the copy, as Unity remaps a prefab's persistent calls
        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            object t = d.Target;
            if (t is Object o) t = map.TryGetValue(o, out Object m) ? m : o;
            else if (t != null && t.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
            {
                t = memberwise.Invoke(t, null);
                foreach (FieldInfo f in t.GetType().GetFields())
                    if (f.GetValue(t) is Object fo) f.SetValue(t, map.TryGetValue(fo, out Object fm) ? fm : fo);
                    else if (f.GetValue(t) is Delegate fd) f.SetValue(t, Rebind(fd, map));
            }
            return t == d.Target ? d : Delegate.CreateDelegate(d.GetType(), t, d.Method);
        }

        // Unity's serialization defaults for a component added as the engine loads it
        internal static void ApplySerializationDefaults(object target, int depth = 0)
        {
            if (depth > 4) return;
            IEnumerable<FieldInfo> fields = target is Component c ? Fields(c.GetType())
                : target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => Serialized(f, false));
            foreach (FieldInfo f in fields)
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && t.Assembly != typeof(Object).Assembly)
                {
                    v = Activator.CreateInstance(t);
                    ApplySerializationDefaults(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static Scene current = new Scene { buildIndex = -1 };
        public static event Action<Scene, Scene> activeSceneChanged;

        // the host registers each scene of the build with its builder
        public static void AddScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }
        public static Scene GetActiveScene() { return current; }
        /// <summary>
        /// A name that is not registered throws InvalidOperationException here, from First, unlike
        /// Unity, which logs an error and loads nothing.
        /// </summary>
        public static int IndexOf(string name) { return scenes.First(s => s.Value.name == name).Key; }
        public static void LoadScene(string name) { LoadScene(IndexOf(name)); }
        public static void LoadScene(int buildIndex)
        {
            // An index that is not in the build throws here, unlike Unity, which logs an error
            // instead of throwing.
            if (!scenes.ContainsKey(buildIndex)) throw new ArgumentException("Scene " + buildIndex + " is not in the build");
            if (EngineHost.InFrame) { EngineHost.pendingScene = buildIndex; return; }
            Scene old = current;
            EngineHost.UnloadScene();
            current = new Scene { buildIndex = buildIndex };
            EngineHost.Build(scenes[buildIndex].build);
            activeSceneChanged?.Invoke(old, current);
        }
    }
}
