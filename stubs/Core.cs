// Stand-in for the Unity engine (not Unity itself): objects, components, scripts and transforms as src/ uses them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }

        // Deep copy of a template in play; fields that point inside the template point at the copy's own parts.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var template = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = template.Copy(map);
            foreach (var c in map.Values.OfType<Component>()) c.Remap(map);
            copy.name = template.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.roots.Add(copy);
            Engine.Awake(copy);
            return (T)map[original];
        }

        public static T[] FindObjectsOfType<T>() { return Engine.InPlay().SelectMany(g => g.components.OfType<T>()).ToArray(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = f.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out var inner)) f.SetValue(this, inner);
                    if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e))) f.SetValue(this, Mapped(array, map));
                }
        }

        // A copy of the array, of its own element type, with the inner parts mapped.
        static Object[] Mapped(Object[] array, Dictionary<Object, Object> map)
        {
            var copy = (Object[])array.Clone();
            for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out var inner)) copy[i] = inner;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        bool active = true;
        internal List<Component> components = new List<Component>();

        // A new object stands at the root of the scene, as in the editor.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        /// <summary>
        /// Only flips a flag that hides the object and its children from play; unlike Unity, no
        /// OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake as soon as a script is added to an active object; here Awake waits
            // for the next Engine.Step or Instantiate.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(g => g.components.OfType<T>()).ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.OfType<T>()) return c;
            return default;
        }

        // Sees active objects in play only.
        public static GameObject Find(string name) { return Engine.InPlay().FirstOrDefault(g => g.name == name); }

        // This object and its active descendants, parents first.
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.Where(c => c.gameObject.active).SelectMany(c => c.gameObject.Tree()));
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var g = (GameObject)Clone();
            map[this] = g;
            g.components = components.Select(c => { var k = (Component)c.Clone(); map[c] = k; return k; }).ToList();
            g.transform.children = transform.children.Select(c => c.gameObject.Copy(map).transform).ToList();
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // The engine's own work for a built-in component, once a frame.
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs to the first yield now, then one step a frame after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, whereas Unity's StartCoroutine returns a Coroutine handle that can
            // be stopped.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }

        // Calls the script's own message method by name, as the engine does.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        // Stand-in: keeps the local values.
        public void SetParent(Transform newParent)
        {
            if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
            parent = newParent;
            // A null parent throws here, while Unity's SetParent(null) moves the object back to
            // the scene root.
            newParent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0, 0, 1); }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z, Space.Self); }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            var turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation = localRotation * turn;
            else rotation = turn * rotation;
        }
    }
}
