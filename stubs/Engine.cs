// Stand-in for Unity's engine, not Unity: the host's side of it. The start registers scenes in
// build order and runs frames; each frame calls Start, then Update, then resumes coroutines and
// carries out timed destroys, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject go, float at)> timed = new List<(GameObject, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        internal static int frame;
        internal static int activeScene = -1;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static GameObject[] Live() => objects.Where(g => !g.destroyed && !g.asset).ToArray();

        // Scenes, in build order, each built as its scene file would be loaded.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static int SceneCount => scenes.Count;
        internal static string SceneName(int index) => index < 0 ? "" : scenes[index].name;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>
        /// The old roots go and the new scene is built within this call, whereas Unity completes a
        /// LoadScene in the next frame.
        /// </summary>
        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) throw new ArgumentException("Scene " + index + " is not in the build");
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
            activeScene = index;
            Build(scenes[index].build);
        }

        // Objects made inside build get their Awake once it is done, after their fields are filled.
        public static void Build(Action build)
        {
            building++;
            try { build(); } finally { building--; }
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) AwakeTree(go);
        }

        // Takes a GameObject out of the scene as a prefab: it gets no calls and only its clones play.
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Asset(child.gameObject);
            return go;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0 || go.asset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken || c.destroyed) continue;
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        /// <summary>
        /// The loop sends only Awake, Start and Update, plus SendMessage names. It never sends
        /// OnEnable, OnDisable, OnDestroy, LateUpdate or FixedUpdate, which Unity calls.
        /// </summary>
        internal static void Call(Component c, string name)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(c.GetType(), name)] = m;
            }
            if (m == null || c.destroyed) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static T Clone<T>(T original, Vector3 position) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy = CopyTree(source, map);
            building--;
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.position = source.transform.position;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        // Copies the serialized state, pointing references inside the original at the clone's parts.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private unserialized ones too, and arrays
                    // and lists are shared with the original. Unity's Instantiate copies
                    // serialized fields only and gives the clone its own arrays.
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mine)) value = mine;
                    f.SetValue(to, value);
                }
        }

        // src/ destroys GameObjects only.
        internal static void Destroy(Object obj, float t)
        {
            // A zero delay destroys at once, so the object equals null straight away, while Unity
            // waits for the frame's end. A Component argument throws an invalid cast here instead
            // of removing just that component.
            if (t > 0) timed.Add(((GameObject)obj, Time.time + t));
            else DestroyNow((GameObject)obj);
        }

        static void DestroyNow(GameObject go)
        {
            if (go is null || go.destroyed) return;
            go.transform.parent = null;
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.resumeAt = 0;
            co.resumeFrame = frame + 1;
            if (!co.routine.MoveNext()) { co.done = true; return; }
            // Only WaitForSeconds delays past the next frame; a yielded Coroutine or other
            // instruction just resumes next frame, where Unity would wait for it.
            if (co.routine.Current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime;
            Time.time = frame * FrameTime;
            MonoBehaviour[] behaviours = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                // A coroutine stops with its object.
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.resumeFrame > frame || Time.time + 1e-4f < co.resumeAt) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var entry in timed.ToArray())
                if (Time.time + 1e-4f >= entry.at) { timed.Remove(entry); DestroyNow(entry.go); }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        // Ends everything, persistent objects too, so a test or a new game starts clean.
        public static void Reset()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
            coroutines.Clear();
            timed.Clear();
            scenes.Clear();
            frame = 0;
            activeScene = -1;
            Time.time = 0;
            AudioListener.pause = false;
            AudioListener.heard.Clear();
            Application.ClearQuitting();
        }
    }
}
