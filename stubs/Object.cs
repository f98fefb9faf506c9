// Stand-in for Unity's engine, not Unity: objects, components and coroutines, written from what
// src/ calls, so the game's scripts run under the .NET SDK. Engine.cs holds the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object equals null, as in Unity.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The rotation is ignored here; Unity would apply it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, position);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // This marks the root of any object given, where Unity works only on root objects and
            // leaves a child as it is, with a warning.
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.Live().Where(g => g.activeInHierarchy)
                .SelectMany(g => g is T ? new Object[] { g } : g.components.ToArray()).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool asset, keep, active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.AwakeTree(this);
        }

        public bool CompareTag(string other) => tag == other;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.AwakeTree(this);
            return c;
        }

        // Calls the named method on every component that has one, as Unity delivers touches.
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Engine.Call(c, methodName);
        }

        public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        /// <summary>
        /// This matches the whole name only; Unity's Find also takes a path through parents
        /// separated by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public bool CompareTag(string other) => gameObject.CompareTag(other);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // World position; children move with their parent.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children) child.position += delta;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The instance gets no Awake or OnEnable call here, as it would in Unity.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
