// Stand-in for the Unity engine (UnityEngine): not the engine, only the part of its API that the
// game's scripts call, so that they build and run without Unity. It has no physics, rendering or
// input: the host (example/) plays those parts through UnityHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Unity's Instantiate accepts any Object and runs the copy's Awake and OnEnable during the
        /// call. Here only a GameObject is copied, and those calls wait for the next RunFrame.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return original.Copy();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Copy();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// In Unity, Destroy also removes components, takes effect at the end of the frame and
        /// calls OnDisable before OnDestroy. Here only a GameObject is destroyed, at once, and only
        /// OnDestroy is called.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject) ((GameObject)obj).DestroyNow();
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            roots.Add(this);
        }

        /// <summary>
        /// Unity's Find also accepts a path with slashes; here only an exact name matches.
        /// </summary>
        public static GameObject Find(string name)
        {
            return All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag)
        {
            return All().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object first, then its children depth first, passing over inactive children.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.activeSelf) found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// In Unity, activating an object whose scripts never woke runs their Awake at once. Here
        /// those scripts wait for the next RunFrame, and only already woken scripts get OnEnable or
        /// OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive == activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in Subtree(true).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                UnityHost.Call(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }

        public void SendMessage(string methodName, object value)
        {
            // Unity's SendMessage logs an error by default when no component has the method; here
            // that case is silently skipped.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) UnityHost.Call(behaviour, methodName, value);
        }

        /// <summary>Every object of the scene, depth first in hierarchy order.</summary>
        internal static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(g => g.Subtree());
        }

        /// <summary>This object and its descendants, or only the children set active and theirs.</summary>
        internal IEnumerable<GameObject> Subtree(bool activeOnly = false)
        {
            return new[] { this }.Concat(transform.children.ToList()
                .Where(t => !activeOnly || t.gameObject.activeSelf).SelectMany(t => t.gameObject.Subtree(activeOnly)));
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                clone.Copied();
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy().transform.SetParent(copy.transform);
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            List<GameObject> subtree = Subtree().ToList();
            foreach (GameObject g in subtree) g.destroyed = true;
            transform.SetParent(null);
            foreach (MonoBehaviour behaviour in subtree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken))
            {
                UnityHost.Call(behaviour, "OnDestroy");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>Called on the copy that Instantiate makes.</summary>
        internal virtual void Copied() { }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parent;

        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        /// <summary>
        /// worldPositionStays is ignored and position is never combined with the parent's, unlike
        /// Unity, where position is world space and localPosition is relative to the parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (parent != null) parent.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed) GameObject.roots.Add(gameObject);
        }

        public void Rotate(Vector3 eulers)
        {
            // Unity's Rotate composes rotations in local space and reports eulerAngles within 0 to
            // 360; here the angles are simply added.
            rotation.eulerAngles = rotation.eulerAngles + eulers;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls no OnEnable or OnDisable, and RunFrame still calls
        /// Update on a disabled script, which Unity does not.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            UnityHost.StartCoroutine(this, routine);
        }

        public void StartCoroutine(string methodName, object value = null)
        {
            UnityHost.StartCoroutine(this, (IEnumerator)UnityHost.Call(this, methodName, value));
        }

        internal override void Copied()
        {
            awoken = started = false;
        }
    }

    /// <summary>
    /// The host's side, outside Unity's API: scenes registered by name and built on load, and frames
    /// run one at a time with Awake, OnEnable, Start, Update and coroutines, as the engine runs them.
    /// </summary>
    public static class UnityHost
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Routine> routines = new List<Routine>();
        internal static AsyncOperation loading;

        class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal float wait;
        }

        public static void RegisterScene(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        /// <summary>Destroys the current scene's objects and builds the named one.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in GameObject.roots.ToList()) root.DestroyNow();
            loading = null;
            scenes[sceneName]();
        }

        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            if (loading != null && loading.progress < .9f) loading.progress = Math.Min(.9f, loading.progress + .3f);
            else if (loading != null)
            {
                loading.isDone = true;
                LoadScene(loading.sceneName);
            }

            List<MonoBehaviour> behaviours = GameObject.All().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Call(b, "Awake");
                Call(b, "OnEnable");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.awoken && !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.gameObject.activeInHierarchy)) Call(b, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if ((routine.wait -= Time.deltaTime) <= 0) Step(routine);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds holds it for that much scaled time.</summary>
        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.wait = wait == null ? 0 : wait.seconds;
        }

        /// <summary>Calls the named method, private ones included, if the target has it.</summary>
        internal static object Call(object target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        public static float Clamp01(float value)
        {
            return Math.Max(0, Math.Min(1, value));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float f)
        {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = new Vector3(target.x - current.x, target.y - current.y, target.z - current.z);
            float distance = (float)Math.Sqrt(toTarget.x * toTarget.x + toTarget.y * toTarget.y + toTarget.z * toTarget.z);
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    /// <summary>A rotation kept as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    /// <summary>Saved values, read at first use from a file beside the program and written there by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                {
                    if (line[1] == "i") values[line[0]] = int.Parse(line[2], CultureInfo.InvariantCulture);
                    else if (line[1] == "f") values[line[0]] = float.Parse(line[2], CultureInfo.InvariantCulture);
                    else values[line[0]] = line[2];
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Values reach the file only through this call, whereas Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s")
                + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>Loads from the Resources folder beside the program: a .png as a Sprite, a .txt as a TextAsset.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png")) return new Sprite { name = name } as T;
            if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") } as T;
            return null;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Unity's Quit raises quitting and then ends the application; here only the event is
        /// raised.
        /// </summary>
        public static void Quit()
        {
            if (quitting != null) quitting();
        }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Collider : Component { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
    }

    public class HideInInspector : Attribute { }
}
