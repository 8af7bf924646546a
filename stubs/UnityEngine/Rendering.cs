// Stand-in for the game engine: cameras, lights, renderers, UI, text, animator, gizmos and the
// navigation agent. Nothing is drawn; the state is kept to be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        internal static GameObject underMouse;

        /// <summary>Sends OnMouseEnter and OnMouseExit for the collider straight ahead of the main camera.</summary>
        internal static void MouseOver()
        {
            Camera main = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
            GameObject now = null;
            if (main != null && Physics.Raycast(main.transform.position, main.transform.forward, out RaycastHit hit, Mathf.Infinity))
                now = hit.collider.gameObject;
            if (ReferenceEquals(now, underMouse)) return;
            if (underMouse != null) Engine.Send(underMouse, "OnMouseExit");
            underMouse = now;
            if (now != null) Engine.Send(now, "OnMouseEnter");
        }
    }

    public class Light : Behaviour { }

    public class Material
    {
        public Vector2 offset;
        public void SetTextureOffset(string name, Vector2 value) { offset = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public static class Gizmos
    {
        public static Color color = Color.white;
        static void Draw(string what) { Console.WriteLine("Gizmo " + what + " " + color); }
        public static void DrawWireSphere(Vector3 center, float radius) { Draw("wire sphere at " + center + " radius " + radius); }
        public static void DrawSphere(Vector3 center, float radius) { Draw("sphere at " + center + " radius " + radius); }
        public static void DrawWireCube(Vector3 center, Vector3 size) { Draw("wire cube at " + center + " size " + size); }
        public static void DrawCube(Vector3 center, Vector3 size) { Draw("cube at " + center + " size " + size); }
        public static void DrawLine(Vector3 from, Vector3 to) { Draw("line from " + from + " to " + to); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// A trigger stays true until ResetTrigger, unlike Unity, where a transition that uses it
        /// resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
    }
}

namespace UnityEngine.UI
{
    public class RectTransform
    {
        public Vector2 sizeDelta;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
        public RectTransform rectTransform { get; } = new RectTransform();
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 velocity { get; private set; }
        Vector3? destination;

        /// <summary>
        /// Always accepts the target and later walks straight to it with no navmesh, unlike Unity,
        /// which can return false and paths around obstacles.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public float remainingDistance { get { return destination is Vector3 d ? Vector3.Distance(transform.position, d) : 0; } }

        internal void Move(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !(destination is Vector3 d) || dt <= 0) return;
            Vector3 to = d - transform.position;
            float step = Math.Min(speed * dt, to.magnitude);
            transform.position += to.normalized * step;
            velocity = to.normalized * step / dt;
        }
    }
}

namespace UnityEngine.Rendering
{
    internal static class Placeholder { }
}

namespace UnityEngine.Assertions
{
    internal static class Placeholder { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
