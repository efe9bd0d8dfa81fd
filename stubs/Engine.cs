// Stand-in for the Unity engine (not Unity itself): the player loop, time, input, cursor, quit and log.
// The example does the editor's part through Engine: it builds the scene, sets input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<Object> destroyed = new HashSet<Object>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // An empty scene, with the engine's state as at start.
        public static void Reset()
        {
            roots.Clear();
            destroyed.Clear();
            coroutines.Clear();
            touching.Clear();
            Input.Release();
            Input.EndFrame();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Application.quitRequested = false;
            NetworkServer.active = false;
            NetworkManager.singleton = null;
        }

        // Takes an object the example built out of play, to serve as a template for Instantiate.
        public static void Prefab(GameObject template) { roots.Remove(template); }

        // One frame: Awake, Start, triggers, Update, coroutines, then what was destroyed goes.
        public static void Step()
        {
            foreach (var root in roots.Where(g => g.activeSelf).ToList()) Awake(root);
            var components = InPlay().SelectMany(g => g.components).ToList();
            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var s in scripts)
                if (s.enabled && !s.started) { s.started = true; s.Send("Start"); }
            Triggers(components.OfType<Collider>().ToList());
            var running = coroutines.ToList();
            foreach (var c in components) c.Tick();
            foreach (var s in scripts)
                if (s.enabled && s.started) s.Send("Update");
            var live = InPlay();
            foreach (var c in running)
                if (!live.Contains(c.owner.gameObject) || !c.routine.MoveNext()) coroutines.Remove(c);
            foreach (var o in destroyed) Remove(o);
            destroyed.Clear();
            Input.EndFrame();
        }

        internal static List<GameObject> InPlay()
        {
            return roots.Where(g => g.activeSelf).SelectMany(g => g.Tree()).ToList();
        }

        internal static void Awake(GameObject root)
        {
            foreach (var s in root.GetComponentsInChildren<MonoBehaviour>())
                if (!s.awoken) { s.awoken = true; s.Send("Awake"); }
        }

        // Sphere colliders: when two of different objects start to overlap and one is a trigger, both sides hear of it.
        static void Triggers(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                            foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) s.Send("OnTriggerEnter", b);
                    }
            touching = now;
        }

        static void Remove(Object o)
        {
            if (o is Component c) { c.gameObject.components.Remove(c); return; }
            var t = ((GameObject)o).transform;
            if (t.parent == null) roots.Remove(t.gameObject); else t.parent.children.Remove(t);
        }
    }

    // The frame step that the example sets.
    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { None, Space, LeftShift }

    // Input is the state that the example sets before each frame.
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3];

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetKey(KeyCode key) { keys.Add(key); }
        public static void SetMouseButton(int button) { buttons[button] = true; }

        // Lets go of every key, button and axis.
        public static void Release()
        {
            axes.Clear();
            keys.Clear();
            Array.Clear(buttons);
        }

        internal static void EndFrame() { keysBefore = new HashSet<KeyCode>(keys); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        // Recorded; the example ends on it.
        public static bool quitRequested { get; internal set; }
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
