// Stand-in for Unity's engine core (UnityEngine): objects, components, the lifecycle, coroutines, time and scenes, run one frame at a time by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object o)
        {
            if (o) Engine.doomed.Add(o);
        }

        public static void DestroyObject(Object o)
        {
            Destroy(o);
        }

        /// <summary>
        /// Marks the root of the object's hierarchy as kept even when given a child, while Unity
        /// keeps only root objects and just warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go) Engine.Root(go).kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Engine.Copy(go, null);
            copy.name = go.name + "(Clone)";
            Engine.Woken(copy, new List<GameObject>());
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[go.components.IndexOf((Component)(Object)original)];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        /// <summary>
        /// Of the component types, only RectTransform is taken, as the transform.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            var was = Engine.Subtree(this).Where(o => o.activeInHierarchy).ToList();
            activeSelf = value;
            Engine.Woken(this, was);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (Engine.InScene(this) && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        /// <summary>
        /// Calls the named method on every script of this object, as animation events and physics contacts do.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in GetComponents<MonoBehaviour>()) Engine.Call(b, methodName, value);
        }

        /// <summary>
        /// Matches the name only, while Unity also takes a path of names joined by slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Active.FirstOrDefault(o => o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws; there is no tag list at
        /// all.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active.FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Only the getter is overridden, so setting a component's name stores it on the component
        /// and leaves the object's name alone, unlike Unity, which renames the object.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Fields are copied shallowly, so collections stay shared and references to the original
        /// or its children are not pointed at the copy, as Unity's Instantiate does.
        /// </summary>
        internal virtual Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it to false calls no OnDisable and leaves Update running, unlike
        /// Unity; it counts only when a script is woken.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, live;

        /// <summary>
        /// Starts even on an inactive object, where Unity logs an error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Step(c);
            return c;
        }

        internal override Component Copy(GameObject owner)
        {
            var b = (MonoBehaviour)base.Copy(owner);
            b.started = b.live = false;
            return b;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
        }

        /// <summary>
        /// Only adds up the parents' local positions and ignores their rotation and scale, which
        /// Unity applies.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            // Only the position is kept; rotation and scale stay local, while Unity keeps them in
            // world space too.
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Looks only at direct children by name, while Unity's Find also follows a path down to
        /// grandchildren.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double until;
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float time
        {
            get { return (float)Engine.now; }
        }

        /// <summary>
        /// Set by Engine.Frame to Time.timeScale/60 each frame, so every frame lasts a sixtieth of
        /// a second of scaled time rather than the real time Unity measures.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: the build list, the hook that lays out a loaded scene, and one call that runs one frame.
    /// </summary>
    public static class Engine
    {
        public static string[] Scenes = new string[0];
        public static Action<Scene> LayOut;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Scene active;
        internal static int pending = -1, frame;
        internal static double now;
        static bool loading;

        public static bool Quitting { get; internal set; }

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        internal static IEnumerable<GameObject> Active
        {
            get { return objects.Where(o => o.activeInHierarchy).ToList(); }
        }

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            pending = -1;
            frame = 0;
            now = 0;
            active = default;
            Quitting = false;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Input.acceleration = Vector3.zero;
            Input.gyro = new Gyroscope();
            Social.unlocked.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Keeps an object out of the scene as an asset, such as a prefab that scripts instantiate.
        /// </summary>
        public static void Asset(GameObject asset)
        {
            foreach (var o in Subtree(asset)) objects.Remove(o);
        }

        public static void Frame()
        {
            // Destroys from the input between frames belong to the frame that ended, as in Unity they precede a load.
            Flush();
            if (pending >= 0) Load();
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in fresh)
                {
                    if (!b.live || b.started) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in Live().Where(b => b.started).ToList()) if (b.live) Call(b, "Update");
            foreach (var c in routines.ToList())
            {
                if (routines.Contains(c) && frame > c.frame && now + 1e-9 >= c.until) Step(c);
            }
            foreach (var b in Live().Where(b => b.started).ToList()) if (b.live) Call(b, "LateUpdate");
            Flush();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.live);
        }

        static void Load()
        {
            foreach (var o in objects.Where(o => o.transform.parent is null && !o.kept).ToList()) Kill(o);
            active = new Scene { buildIndex = pending, name = Scenes[pending] };
            pending = -1;
            var first = objects.Count;
            loading = true;
            LayOut?.Invoke(active);
            loading = false;
            foreach (var o in objects.Skip(first).ToList()) if (o.activeInHierarchy && !o.destroyed) WakeObject(o);
            Flush();
        }

        internal static bool InScene(GameObject o)
        {
            return !loading && objects.Contains(o);
        }

        internal static GameObject Root(GameObject o)
        {
            return o.transform.parent is null ? o : Root(o.transform.parent.gameObject);
        }

        internal static List<GameObject> Subtree(GameObject o)
        {
            var all = new List<GameObject> { o };
            for (var i = 0; i < o.transform.childCount; i++) all.AddRange(Subtree(o.transform.GetChild(i).gameObject));
            return all;
        }

        /// <summary>
        /// After an activity change under root: Awake and OnEnable for what became active, OnDisable for what stopped.
        /// </summary>
        internal static void Woken(GameObject root, List<GameObject> was)
        {
            if (!InScene(root)) return;
            foreach (var o in Subtree(root))
            {
                if (was.Contains(o) && !o.activeInHierarchy) foreach (var b in o.GetComponents<MonoBehaviour>()) Disable(b);
                else if (!was.Contains(o) && o.activeInHierarchy) WakeObject(o);
            }
        }

        static void WakeObject(GameObject o)
        {
            foreach (var c in o.components.ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (doomed.Contains(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is AudioSource a && a.playOnAwake) a.Play();
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (c is MonoBehaviour b && b.enabled && !b.live && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.live) return;
            b.live = false;
            routines.RemoveAll(c => c.owner == (object)b);
            Call(b, "OnDisable");
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                methods[key] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("[error] " + e.InnerException);
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(c);
                return;
            }
            c.frame = frame;
            // Every yielded value other than WaitForSeconds, even a Coroutine, waits one frame,
            // while Unity waits for a yielded Coroutine to finish.
            c.until = now + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (!original.activeSelf) copy.SetActive(false);
            foreach (var c in original.components.Skip(1)) copy.components.Add(c.Copy(copy));
            for (var i = 0; i < original.transform.childCount; i++) Copy(original.transform.GetChild(i).gameObject, copy.transform);
            return copy;
        }

        static void Flush()
        {
            while (doomed.Count > 0)
            {
                var o = doomed[0];
                doomed.RemoveAt(0);
                if (o is GameObject go) Kill(go);
                else if (o is Component c && !c.destroyed)
                {
                    if (c is MonoBehaviour b) Disable(b);
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            var all = Subtree(o);
            foreach (var b in all.SelectMany(g => g.GetComponents<MonoBehaviour>())) Disable(b);
            foreach (var g in all)
            {
                objects.Remove(g);
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            o.transform.SetParent(null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.active;
        }

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.Scenes.Length) Engine.pending = sceneBuildIndex;
            else Debug.Log("Scene " + sceneBuildIndex + " is not in the build list");
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.IndexOf(Engine.Scenes, sceneName));
        }
    }
}
