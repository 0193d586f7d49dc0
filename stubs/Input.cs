// Stand-in for Unity's input, camera and physics picking: the host sets the pointer, its button and keys;
// the screen is the world plane (a screen point is the world point under it); Physics.Raycast hits the
// active BoxCollider under the pointer, and OnMouseEnter/Over/Exit/Down/Up/UpAsButton reach its behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, D, G, S, T, Escape }

    public static class Input
    {
        private static bool held, down, up;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static GameObject hovered, pressed;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host side: moves the pointer; the next frame sees it there.</summary>
        public static void MovePointer(Vector3 screenPoint) { mousePosition = screenPoint; }

        /// <summary>Host side: presses or releases the pointer's button for the next frame.</summary>
        public static void SetButton(bool pressedNow)
        {
            if (pressedNow && !held) down = true;
            if (!pressedNow && held) up = true;
            held = pressedNow;
        }

        /// <summary>Host side: the key reads as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame() { down = false; up = false; keysDown.Clear(); }

        internal static void Reset() { held = down = up = false; keysDown.Clear(); hovered = pressed = null; mousePosition = Vector3.zero; }

        /// <summary>Unity's mouse messages to the collider under the pointer, sent before Update.</summary>
        internal static void SendMouseEvents()
        {
            Camera cam = Camera.main;
            GameObject hit = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit info)) hit = info.transform.gameObject;
            if (hit != hovered)
            {
                if (hovered != null) Send(hovered, "OnMouseExit");
                hovered = hit;
                if (hit != null) Send(hit, "OnMouseEnter");
            }
            if (hit != null) Send(hit, "OnMouseOver");
            if (down && hit != null) { pressed = hit; Send(hit, "OnMouseDown"); }
            if (up && pressed != null)
            {
                GameObject was = pressed;
                pressed = null;
                Send(was, "OnMouseUp");
                if (was == hit) Send(was, "OnMouseUpAsButton");
            }
        }

        private static void Send(GameObject go, string message)
        {
            if (go == null) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled) Messages.Send(b, message);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.roots.ToArray())
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
    }

    public class Collider : Behaviour { }

    /// <summary>A box around the object's position; only its x-y extent is picked.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 p)
        {
            Vector3 c = transform.position;
            return System.Math.Abs(p.x - c.x) <= size.x / 2 && System.Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider along the ray (smallest z; among equals, the last in hierarchy order).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            BoxCollider best = null;
            foreach (GameObject root in Engine.roots.ToArray())
                foreach (BoxCollider c in root.GetComponentsInChildren<BoxCollider>())
                    if (c.enabled && c.Contains(ray.origin) && (best == null || c.transform.position.z <= best.transform.position.z)) best = c;
            if (best == null) return false;
            hitInfo = new RaycastHit { transform = best.transform };
            return true;
        }
    }
}
