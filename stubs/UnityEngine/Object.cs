// A stand-in for the Unity engine, written from its callers (src/, example/, tests/): objects,
// components and the messages the engine sends them. It keeps no hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the object and each component into the scene, active as a copy of an asset is.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null, bool instantiateInWorldSpace = false)
        {
            // Unity keeps the original's active state and applies the parent; this stub ignores
            // parent and instantiateInWorldSpace and always returns an active copy, so copies of
            // the inactive prefabs are live.
            var copy = new GameObject(original.name);
            copy.activeSelf = false;
            copy.components.Clear();
            foreach (var c in original.components)
                copy.components.Add(c.CopyTo(copy));
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                // Unity destroys at the end of the frame and calls OnDestroy; here the object
                // leaves the scene at once, only OnDisable is sent, and the object equals null
                // immediately.
                if (go.activeSelf) go.SendMessage("OnDisable");
                GameObject.scene.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// The active objects of the scene, or their components of type T.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; internal set; } = true;
        public Transform transform => GetComponent<Transform>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            scene.Add(this);
            AddComponent(typeof(Transform));
            foreach (var type in components) AddComponent(type);
        }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            // Unity calls Awake before OnEnable; this stub never sends Awake.
            if (activeSelf) Call(c, "OnEnable", null);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            SendMessage(value ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Calls the named method, where it has one, on each enabled behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Call(c, methodName, value);
        }

        static void Call(Component c, string methodName, object value)
        {
            if (c is MonoBehaviour b && b.enabled)
                b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject copy)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = copy;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 forward = new Vector3(0, 0, 1);

        public void LookAt(Transform target) => forward = (target.position - position).normalized;
    }
}
