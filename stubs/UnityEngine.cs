// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not Unity,
// only the members the game's scripts call, with Unity's object, lifecycle and coroutine rules. Nothing
// is drawn or heard: art and clips are blank placeholders. Class Engine is the engine's own side (frames,
// keys, finding scene objects), driven by player/ and the tests; it is not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object's root alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return base.Equals(other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;
        private bool active = true;

        public Transform transform { get; private set; }

        // A Transform type among the components (RectTransform) takes the place of the plain Transform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            foreach (Type type in components)
            {
                if (type != transformType) AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = Attach((Component)Activator.CreateInstance(type));
            if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Wake(behaviour);
            return component;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Searches inactive children too, while Unity's parameterless overload skips components on
        /// inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item) found.Add(item);
            }
            foreach (Transform child in t.children) Collect(child, found);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field: moving a parent leaves its children's position unchanged, whereas Unity's
        /// position is world space derived from the parent chain.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it sends no OnEnable or OnDisable here, unlike Unity; Engine only reads it to
        /// decide whether Start and Update run.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Starts even on an inactive object, where Unity refuses and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The engine's side: scene objects, frames, coroutines and keys. Not Unity's API.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyLater = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static int frame;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Ends the running game at once, as a process exit would: no callbacks run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            destroyLater.Clear();
            keys.Clear();
            quit = false;
        }

        /// <summary>Keeps a hierarchy out of the scene, as a prefab asset: it never wakes, only its copies do.</summary>
        public static void Prefab(GameObject go) { go.asset = true; }

        /// <summary>The first scene object (active or not) of that name.</summary>
        public static GameObject Find(string name)
        {
            return objects.Find(go => go.name == name && !Root(go).asset);
        }

        private static GameObject Root(GameObject go)
        {
            return go.transform.parent == null ? go : Root(go.transform.parent.gameObject);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Frame();
        }

        public static void Press(KeyCode key)
        {
            keys.Add(key);
            Frame();
            keys.Clear();
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameTime;
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.activeInHierarchy) behaviours.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.awoken && !b.started && Running(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Running(b)) Send(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.frame == frame) continue;
                co.wait -= FrameTime;
                if (co.wait <= 0.0001f) Step(co);
            }
            coroutines.RemoveAll(co => co.stopped);
            for (int i = destroyLater.Count - 1; i >= 0; i--)
            {
                var entry = destroyLater[i];
                destroyLater[i] = new KeyValuePair<Object, float>(entry.Key, entry.Value - FrameTime);
                if (entry.Value - FrameTime <= 0.0001f)
                {
                    destroyLater.RemoveAt(i);
                    DestroyNow(entry.Key);
                }
            }
        }

        private static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Calls a script's own message method (Awake, Start, ...) by name; an exception is logged and
        // the engine goes on, as Unity does.
        private static void Send(MonoBehaviour b, string message)
        {
            string key = b.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in " + key + ": " + e);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        // Runs Awake/OnEnable or OnDisable down a hierarchy that has just become active or inactive.
        internal static void Activate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (on)
                {
                    if (go.activeInHierarchy) Wake(b);
                }
                else
                {
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
                    coroutines.ForEach(co => co.stopped |= co.owner == b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.frame = frame;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in coroutine: " + e);
                more = false;
            }
            co.stopped |= !more;
            // Only WaitForSeconds is understood: any other yielded value, a nested coroutine
            // included, waits exactly one frame, while Unity waits for a yielded coroutine to
            // finish.
            co.wait = more && co.routine.Current is WaitForSeconds w ? w.seconds : 0f;
        }

        internal static void Destroy(Object obj, float t)
        {
            // With no delay the object is torn down at once and equals null on the next line;
            // Unity waits until the end of the current frame.
            if (t > 0f) destroyLater.Add(new KeyValuePair<Object, float>(obj, t));
            else DestroyNow(obj);
        }

        private static void DestroyNow(Object obj)
        {
            // No OnDestroy is sent for a component or a whole object, unlike Unity, and removing a
            // lone component sends no OnDisable either.
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                obj.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Activate(go, false);
            go.transform.parent = null;
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }

        // Copies a whole hierarchy with its components; references inside it point at the copy's own objects.
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            CopyTree(source, map);
            foreach (Object copy in map.Values) Remap(copy, map);
            var root = (GameObject)map[source];
            root.transform.parent = null;
            root.asset = false;
            root.name = source.name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is GameObject go) objects.Add(go);
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
            }
            if (root.activeInHierarchy) Activate(root, true);
            return map[original];
        }

        private static void CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            // MemberwiseClone copies every field, not only the serialized ones Unity's Instantiate
            // copies, and a reference field that is neither an Object, an array nor a generic list
            // stays shared by original and copy.
            map[go] = go.Copy();
            go.components.ForEach(c => map[c] = c.Copy());
            go.transform.children.ForEach(child => CopyTree(child.gameObject, map));
        }

        private static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped)) field.SetValue(copy, mapped);
                    }
                    else if (value is Array array)
                    {
                        var copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++) copied.SetValue(Mapped(copied.GetValue(i), map), i);
                        field.SetValue(copy, copied);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copied = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) copied.Add(Mapped(item, map));
                        field.SetValue(copy, copied);
                    }
                }
            }
        }

        private static object Mapped(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out Object mapped) ? mapped : item;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }

        /// <summary>
        /// max is never returned, while Unity's float Range includes both ends.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public static class Application
    {
        /// <summary>Settable here, so a run chooses the folder that holds the save and the PlayerPrefs.</summary>
        public static string persistentDataPath { get; set; } = ".";

        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>Kept in a file in persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        private static string file;
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (file != path)
                {
                    file = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static string Get(string key, string kind)
        {
            return Values.TryGetValue(key, out string value) && value.StartsWith(kind) ? value.Substring(kind.Length) : null;
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, "int:");
            return value == null ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value) { Set(key, "int:" + value); }

        public static string GetString(string key, string defaultValue = "") { return Get(key, "string:") ?? defaultValue; }

        public static void SetString(string key, string value) { Set(key, "string:" + value); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    /// <summary>Every asset asked for is a blank placeholder named by its path, the same one each time.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// A path with no asset behind it still gives a new blank asset here; Unity returns null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T));
                asset.name = path;
                loaded[key] = asset;
            }
            return (T)asset;
        }

        /// <summary>
        /// Does nothing; Unity frees assets no longer referenced, but here every loaded asset stays
        /// cached.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Sprite : Object { }

    /// <summary>A blank one-second clip.</summary>
    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even past the clip's length; in Unity a non-looping
        /// source stops by itself when its clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true for good; in Unity it turns false once a non-looping system has
        /// finished.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Rigidbody2D : Component { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            /// <summary>
            /// Listeners are only kept: nothing here invokes them, whereas Unity's event calls them
            /// when the button is clicked.
            /// </summary>
            public void AddListener(Action call) { listeners.Add(call); }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only prints the name: nothing loads and no objects are destroyed, unlike Unity, which
        /// replaces the current scene.
        /// </summary>
        public static void LoadScene(string sceneName) { Console.WriteLine("SceneManager.LoadScene: " + sceneName); }
    }
}
