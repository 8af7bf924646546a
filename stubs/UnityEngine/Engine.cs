// Stand-in for the game engine: the frame loop, messages, scenes, time, input and the
// application, plus the few host-side members (EngineHost) that play/ and the tests use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a fixed frame loop for the stub classes: each Frame calls Start, then FixedUpdate and
    /// physics, Update, agent moves, coroutine steps and LateUpdate, then flushes queued destroys
    /// and a queued scene change. Unlike Unity, deltaTime is always 0.02 times timeScale rather
    /// than measured, and realtimeSinceStartup grows by 0.02 per frame rather than with the wall
    /// clock.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
        internal static int? pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message by name; an exception is logged and the caller goes on.</summary>
        internal static void Call(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            catch (ArgumentException e) { Debug.LogError(name + ": " + e.Message); }
        }

        /// <summary>Sends an engine message to the running scripts of one object.</summary>
        internal static void Send(GameObject go, string message, object arg = null)
        {
            foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) if (m.running) Call(m, message, arg);
        }

        internal static void Awaken(GameObject root)
        {
            foreach (Component c in components.ToList())
                if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && IsUnder(c.transform, root.transform))
                {
                    c.awoken = true;
                    if (c is MonoBehaviour m) Call(m, "Awake");
                }
        }

        static bool IsUnder(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (ReferenceEquals(t, root)) return true;
            return false;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return components.ToList().OfType<MonoBehaviour>().Where(m => m.running);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour m in Running()) if (m.started) Call(m, message);
        }

        internal static void Frame()
        {
            Input.BeginFrame();
            foreach (MonoBehaviour m in Running())
                if (!m.started) { m.started = true; Call(m, "Start"); }
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += 0.02f;
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or several
            // times per frame to keep a fixed step.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Camera.MouseOver();
            Each("Update");
            foreach (AI.NavMeshAgent agent in components.OfType<AI.NavMeshAgent>().Where(a => !a.destroyed && a.gameObject.activeInHierarchy).ToList())
                agent.Move(Time.deltaTime);
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            Each("LateUpdate");
            DestroyPending();
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (GameObject root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList()) pendingDestroy.Add(root);
                DestroyPending();
                Load(index);
            }
        }

        internal static void Load(int index)
        {
            Debug.Log("Loading scene " + index);
            scenes[index]();
            DestroyPending();
        }

        /// <summary>
        /// Destroyed scripts get no OnDestroy or OnDisable message in this stub, whereas Unity
        /// sends them.
        /// </summary>
        static void DestroyPending()
        {
            foreach (Object o in pendingDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.SetParent(null);
                    foreach (Transform t in go.SelfAndDescendants()) Kill(t.gameObject);
                }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); components.Remove(c); }
                else o.destroyed = true;
            }
            pendingDestroy.Clear();
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            kept.Remove(go);
            objects.Remove(go);
            foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
        }

        static IEnumerable<Transform> SelfAndDescendants(this GameObject go)
        {
            yield return go.transform;
            foreach (Transform child in go.transform.children.ToList())
                foreach (Transform t in child.gameObject.SelfAndDescendants()) yield return t;
        }

        /// <summary>Copies a hierarchy: fields are copied, references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject source)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            return root;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Unity's Instantiate copies only serialized fields, but this copies every instance field,
        /// private ones too. Fields holding other reference types, such as lists or serializable
        /// classes, are not copied and keep the new instance's initial values, where Unity copies
        /// serialized ones.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o) f.SetValue(to, map.TryGetValue(o, out Object mapped) ? mapped : o);
                    else if (value is Array a)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        f.SetValue(to, copy);
                    }
                    else if (value == null || f.FieldType.IsValueType || value is string) f.SetValue(to, value);
                }
        }

        internal static void Reset()
        {
            foreach (GameObject o in objects.ToList()) Kill(o);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            kept.Clear();
            scenes.Clear();
            resources.Clear();
            pendingScene = null;
            Physics.Clear();
            Camera.underMouse = null;
            Input.Reset();
            Time.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.quitting = false;
            Array.Clear(LayerMask.names);
        }
    }

    /// <summary>The host side, for play/ and the tests.</summary>
    public static class EngineHost
    {
        public static void RegisterScene(int buildIndex, Action build) { Engine.scenes[buildIndex] = build; }
        public static void RegisterResource(string path, Object asset)
        {
            if (!Engine.resources.ContainsKey(path)) Engine.resources[path] = new List<Object>();
            Engine.resources[path].Add(asset);
        }
        public static void NameLayer(int layer, string name) { LayerMask.names[layer] = name; }
        public static void LoadScene(int buildIndex) { Engine.Load(buildIndex); }
        public static void Frame() { Engine.Frame(); }
        public static void Hold(KeyCode key) { Input.Hold(key); }
        public static void Release(KeyCode key) { Input.held.Remove(key); }
        public static void Mouse(float dx, float dy) { Input.mouse = new Vector2(dx, dy); }
        public static bool Click(string buttonName)
        {
            UI.Button button = Object.FindObjectsOfType<UI.Button>().FirstOrDefault(b => b.name == buttonName);
            if (button == null) return false;
            button.onClick.Invoke();
            return true;
        }
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour m in Engine.components.ToList().OfType<MonoBehaviour>().Where(m => m.running))
            {
                Engine.Call(m, "OnDrawGizmos");
                Engine.Call(m, "OnDrawGizmosSelected");
            }
        }
        public static bool Quitting { get { return Application.quitting; } }
        public static void Reset() { Engine.Reset(); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
        internal static float realtimeSinceStartup;
        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; realtimeSinceStartup = 0; }
    }

    public enum KeyCode
    {
        W, A, S, D, Q, E, R, F, C, X, Space, LeftShift, LeftControl, Escape, Home, End,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Vector2 mouse;
        static Vector2 frameMouse;

        internal static void Hold(KeyCode key) { held.Add(key); pressed.Add(key); }
        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(pressed);
            pressed.Clear();
            frameMouse = mouse;
        }
        internal static void Reset() { held.Clear(); pressed.Clear(); down.Clear(); mouse = frameMouse = Vector2.zero; }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only "Mouse X" and "Mouse Y" give a value; every other axis, "Horizontal" and "Vertical"
        /// included, gives 0, while Unity reads those from keys and throws for an undefined axis.
        /// </summary>
        public static float GetAxis(string axis) { return axis == "Mouse X" ? frameMouse.x : axis == "Mouse Y" ? frameMouse.y : 0; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static string productName = "";
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        internal static bool quitting;
        /// <summary>
        /// Quit only sends OnApplicationQuit and sets the flag that EngineHost.Quitting reads; the
        /// process keeps running, whereas a Unity player exits.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour m in Engine.components.ToList().OfType<MonoBehaviour>()) Engine.Call(m, "OnApplicationQuit");
            quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.resources.TryGetValue(path, out List<Object> list) ? list.OfType<T>().ToArray() : new T[0];
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
