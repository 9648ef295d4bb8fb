// Stand-in for the Unity player loop and its services (Application, Time, Screen, Resources,
// PlayerPrefs, Debug, Input), written from the game's calls. Not an engine: no rendering and no
// physics simulation. The host (example/) registers scenes and prefabs here, feeds input and runs
// frames; see shared/DESIGN.md, "The Unity stand-in".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Host side of the Unity stand-in: scenes, prefabs, the frame loop, input and what the stand-ins were asked to do.</summary>
    public static class Engine
    {
        /// <summary>Seconds each frame lasts in game time.</summary>
        public const float Step = 0.02f;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, string[]> spriteSheets = new Dictionary<string, string[]>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static List<Component> pendingAwake = new List<Component>();
        private static int building;
        private static string pendingScene;

        internal static float time, deltaTime = Step, realtime, levelLoadTime, timeScale = 1;
        internal static readonly List<Vector2> touches = new List<Vector2>();
        internal static int touchBeganFrame = -1;

        /// <summary>The scene now shown.</summary>
        public static string SceneName { get; private set; }
        public static int FrameCount { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>What Application.internetReachability answers.</summary>
        public static bool InternetReachable = true;
        /// <summary>Whether Social.localUser has signed in.</summary>
        public static bool SignedIn;

        /// <summary>What the stand-ins were asked to do (URL opened, ad asked, purchase asked, analytics, vibration, sound, errors).</summary>
        public static readonly List<string> Notices = new List<string>();
        /// <summary>Called once a frame after OnGUI, for the network stand-ins.</summary>
        public static event Action FrameEnded;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

        /// <summary>A blank sprite sheet for Resources.LoadAll, holding one sprite per name.</summary>
        public static void RegisterSpriteSheet(string path, IEnumerable<string> names) { spriteSheets[path] = names.ToArray(); }

        internal static bool HasScene(string name) { return name != null && scenes.ContainsKey(name); }

        public static void Notice(string text)
        {
            Notices.Add(text);
            Log(text);
        }

        public static void Log(string text)
        {
            string file = Environment.GetEnvironmentVariable("UNITY_LOG_FILE");
            if (!string.IsNullOrEmpty(file))
            {
                File.AppendAllText(file, text + Environment.NewLine);
            }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string at = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
            Notice("error: " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        /// <summary>Drops every object and loads the named scene now.</summary>
        public static void LoadScene(string name)
        {
            // The old scene's objects are only marked destroyed, and no OnDisable or OnDestroy is
            // called, unlike Unity.
            foreach (GameObject go in objects.ToArray())
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            SceneName = name;
            levelLoadTime = time;
            Build(scenes[name]);
        }

        /// <summary>One frame: scene switch, Start, FixedUpdate, Update, coroutines, OnGUI, destroys.</summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                LoadScene(pendingScene);
            }
            deltaTime = Step * timeScale;
            RunStarts();
            // FixedUpdate runs exactly once per frame, before Update, and not at all while
            // timeScale is 0. Unity instead runs it zero or more times per frame to keep a fixed
            // time step.
            if (timeScale > 0)
            {
                Call("FixedUpdate");
            }
            // No LateUpdate pass follows Update here, unlike Unity, which calls LateUpdate on
            // every enabled script after Update.
            Call("Update");
            StepCoroutines();
            Gui.BeginPass();
            // OnGUI is called once per frame here, unlike Unity, which calls it several times per
            // frame: a layout pass, a repaint pass and one per input event.
            Call("OnGUI");
            Gui.EndPass();
            if (FrameEnded != null)
            {
                FrameEnded();
            }
            ProcessDestroys();
            time += deltaTime;
            realtime += Step;
            FrameCount++;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Frame();
            }
        }

        /// <summary>Tells every script the application was paused or resumed (OnApplicationPause).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                MethodInfo m = FindMethod(b.GetType(), "OnApplicationPause", 1);
                if (m != null && !b.destroyed)
                {
                    Invoke(b, m, new object[] { paused });
                }
            }
        }

        /// <summary>Holds fingers on the screen at these points (pixels, origin bottom left) until Release.</summary>
        public static void Touch(params Vector2[] points)
        {
            if (touches.Count == 0)
            {
                touchBeganFrame = FrameCount;
            }
            touches.Clear();
            touches.AddRange(points);
        }

        public static void Release() { touches.Clear(); }

        /// <summary>Queues a click for the next OnGUI pass: a control's text, its texture name or "#n", its number on screen.</summary>
        public static void Click(string target) { Gui.pendingClick = target; Gui.clickResult = null; }

        /// <summary>Queues text for the next text field drawn.</summary>
        public static void Type(string text) { Gui.pendingText = text; }

        /// <summary>What the last click did, or null while it waits for a pass.</summary>
        public static string ClickResult { get { return Gui.clickResult; } }

        /// <summary>The controls the last OnGUI pass drew, in order.</summary>
        public static List<GuiControl> Screen { get { return Gui.lastPass; } }

        /// <summary>
        /// Reports a contact between two parts, as physics would: OnTriggerEnter2D when either collider is
        /// a trigger, else OnCollisionEnter2D on both sides. A pair set by Physics2D.IgnoreCollision is skipped.
        /// </summary>
        public static bool Contact(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null || Ignored(ca, cb))
            {
                return false;
            }
            if (ca.isTrigger || cb.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", cb);
                Send(b, "OnTriggerEnter2D", ca);
                return true;
            }
            // The normal comes from the two objects' positions, not from collider shapes or
            // contact points as in Unity.
            Vector3 between = Vector3.Add(a.transform.position, b.transform.position, -1);
            Vector2 normal = new Vector2(between.x, between.y);
            float length = Mathf.Sqrt(normal.x * normal.x + normal.y * normal.y);
            normal = length > 0 ? normal * (1 / length) : new Vector2(0, 1);
            Send(a, "OnCollisionEnter2D", new Collision2D(cb, ca, normal));
            Send(b, "OnCollisionEnter2D", new Collision2D(ca, cb, normal * -1));
            return true;
        }

        /// <summary>A part by "root/part": the part's name, under an object whose name or tag is root.</summary>
        public static GameObject FindPart(string spec)
        {
            GameObject found = Find(spec);
            int slash = spec.LastIndexOf('/');
            if (found != null || slash < 0)
            {
                return found;
            }
            string root = spec.Substring(0, slash), part = spec.Substring(slash + 1);
            foreach (GameObject go in objects)
            {
                if (go.name != part || !go.activeInHierarchy)
                {
                    continue;
                }
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                {
                    if (t.gameObject.name == root || t.gameObject.tag == root)
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        private static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), message, 1) : null;
                if (m != null && !c.destroyed)
                {
                    Invoke(c, m, new object[] { arg });
                }
            }
        }

        internal static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (ignore)
            {
                a.ignored.Add(b);
                b.ignored.Add(a);
            }
            else
            {
                a.ignored.Remove(b);
                b.ignored.Remove(a);
            }
        }

        private static bool Ignored(Collider2D a, Collider2D b) { return a.ignored.Contains(b); }

        internal static void RequestScene(string name)
        {
            if (!HasScene(name))
            {
                Debug.Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = name;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
            {
                return;
            }
            behaviours.Add(b);
            if (building > 0)
            {
                pendingAwake.Add(b);
            }
            else
            {
                CallOne(b, "Awake");
            }
        }

        private static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                List<Component> awake = pendingAwake;
                pendingAwake = new List<Component>();
                foreach (Component c in awake)
                {
                    if (!c.destroyed)
                    {
                        CallOne((MonoBehaviour)c, "Awake");
                    }
                }
            }
        }

        internal static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only prefabs loaded through Resources can be cloned, and anything else throws,
            // unlike Unity's Instantiate, which copies any object.
            if (prefab.builder == null)
            {
                throw new NotSupportedException("Only prefabs loaded from Resources can be instantiated here: " + prefab.name);
            }
            GameObject copy = null;
            Build(delegate
            {
                copy = prefab.builder();
                copy.name = prefab.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
            Notice("spawned " + copy.name + " at " + position);
            return copy;
        }

        internal static Object LoadAsset(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (assets.TryGetValue(key, out asset))
            {
                return asset;
            }
            string shortName = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                Func<GameObject> build;
                if (!prefabs.TryGetValue(path, out build))
                {
                    return null;
                }
                asset = new GameObject(shortName, build);
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                // Any path gives a blank placeholder texture, clip or skin, even when nothing was
                // registered there. Unity returns null when no asset exists at the path.
                asset = new Texture2D(64, 64) { name = path };
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip { name = path };
            }
            else if (type == typeof(GUISkin))
            {
                asset = new GUISkin { name = path };
            }
            else
            {
                return null;
            }
            assets[key] = asset;
            return asset;
        }

        internal static T[] LoadAll<T>(string path) where T : Object
        {
            string[] names;
            if (typeof(T) != typeof(Sprite) || !spriteSheets.TryGetValue(path, out names))
            {
                // Any type but Sprite, or a path not registered as a sprite sheet, gives an empty
                // array.
                return new T[0];
            }
            string key = "Sheet:" + path;
            Object sheet;
            if (!assets.TryGetValue(key, out sheet))
            {
                Texture2D texture = new Texture2D(64 * Math.Max(1, names.Length), 64) { name = path };
                sheet = new SpriteSheet { sprites = names.Select((n, i) => new Sprite { name = n, texture = texture, rect = new Rect(64 * i, 0, 64, 64), textureRect = new Rect(64 * i, 0, 64, 64) }).ToArray() };
                assets[key] = sheet;
            }
            return ((SpriteSheet)sheet).sprites.Cast<T>().ToArray();
        }

        private class SpriteSheet : Object
        {
            public Sprite[] sprites;
        }

        /// <summary>The components of that type on the scene's active objects.</summary>
        internal static T[] All<T>() where T : class
        {
            return objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        internal static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != path[path.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 2;
                for (; i >= 0 && path[i] != string.Empty; i--)
                {
                    t = t.parent;
                    if (t == null || t.gameObject.name != path[i])
                    {
                        break;
                    }
                }
                if (i < 0 || (path[i] == string.Empty && (!fromRoot || t.parent == null)))
                {
                    return go;
                }
            }
            return null;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            // Destroyed objects and components get no OnDisable or OnDestroy call here, unlike
            // Unity.
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                GameObject go = obj as GameObject;
                Component c = obj as Component;
                if (go != null)
                {
                    if (go.transform.parent != null)
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                    MarkDestroyed(go);
                }
                else if (c != null && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(r => r.owner.destroyed);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                MonoBehaviour[] fresh = behaviours.Where(b => !b.started && Live(b)).ToArray();
                if (fresh.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour b in fresh)
                {
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        CallOne(b, "Start");
                    }
                }
            }
        }

        private static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Live(b))
                {
                    CallOne(b, message);
                }
            }
        }

        private static void CallOne(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m != null)
            {
                object result = Invoke(b, m, new object[0]);
                if (result is IEnumerator)
                {
                    StartCoroutine(b, (IEnumerator)result);
                }
            }
        }

        /// <summary>The named method with that many parameters, public or private, on the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a script's method; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            if (Advance(c))
            {
                coroutines.Add(c);
            }
            return c;
        }

        private static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            object wait = c.routine.Current;
            WaitForSeconds seconds = wait as WaitForSeconds;
            c.waitingFor = seconds != null ? (object)(time + seconds.seconds) : wait;
            return true;
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                    continue;
                }
                WWW www = c.waitingFor as WWW;
                if ((www != null && !www.isDone) || (c.waitingFor is float && time < (float)c.waitingFor))
                {
                    continue;
                }
                if (!Advance(c))
                {
                    coroutines.Remove(c);
                }
            }
        }
    }

    public static class Debug
    {
        /// <summary>
        /// The message goes only to the file named by UNITY_LOG_FILE and is dropped when that is
        /// unset, unlike Unity, which always writes to its log.
        /// </summary>
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
    }

    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float fixedTime { get { return Engine.time; } }
        public static float fixedDeltaTime { get { return Engine.Step; } }
        public static float realtimeSinceStartup { get { return Engine.realtime; } }
        public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }
        /// <summary>0 freezes game time and FixedUpdate; realtimeSinceStartup goes on.</summary>
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
    }

    public static class Screen
    {
        private static int w, h;

        /// <summary>From the setting SCREEN_SIZE ("800x480" when unset).</summary>
        private static void Read()
        {
            if (w != 0)
            {
                return;
            }
            // The size comes from the setting, not from a real window as in Unity, and does not
            // change while running.
            string[] size = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "800x480").Split('x');
            w = int.Parse(size[0]);
            h = int.Parse(size[1]);
        }

        public static int width { get { Read(); return w; } }
        public static int height { get { Read(); return h; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum SystemLanguage { English }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Switches, at the start of the next frame, to the scene the host registered under that name.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        public static float GetStreamProgressForLevel(string name) { return Engine.HasScene(name) ? 1 : 0; }

        /// <summary>
        /// Nothing is opened; the call is only recorded in Notices, unlike Unity, which opens the
        /// URL.
        /// </summary>
        public static void OpenURL(string url) { Engine.Notice("URL opened: " + url); }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Notice("application quit");
        }

        /// <summary>
        /// Always English, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static NetworkReachability internetReachability
        {
            get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    public static class Resources
    {
        /// <summary>A registered prefab, or a blank placeholder named after its path for art, sound and skins.</summary>
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(path, systemTypeInstance); }

        public static T[] LoadAll<T>(string path) where T : Object { return Engine.LoadAll<T>(path); }
    }

    /// <summary>Kept in a file: the setting PLAYERPREFS_FILE, else playerprefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every SetString writes the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or quit.
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
        }
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.touches.Count; } }

        public static Touch[] touches
        {
            get { return Engine.touches.Select(p => new Touch { position = p }).ToArray(); }
        }

        /// <summary>
        /// Only button 0 is ever reported, as held while any touch is held.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Engine.touches.Count > 0; }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Layout }

    /// <summary>The event of the GUI pass, from the first held touch, in GUI coordinates of the current area.</summary>
    public class Event
    {
        public EventType type { get; private set; }
        public Vector2 mousePosition { get; private set; }
        public bool isMouse { get; private set; }
        public int clickCount { get; private set; }

        public static Event current
        {
            get
            {
                Event e = new Event();
                if (Engine.touches.Count == 0)
                {
                    e.type = EventType.Repaint;
                    e.mousePosition = new Vector2(-1, -1);
                    return e;
                }
                Vector2 touch = Engine.touches[0];
                e.isMouse = true;
                e.clickCount = 1;
                // A new Event is made on each read. No MouseUp is ever produced, unlike Unity,
                // which sends MouseUp when the finger lifts.
                e.type = Engine.touchBeganFrame == Engine.FrameCount ? EventType.MouseDown : EventType.MouseDrag;
                e.mousePosition = new Vector2(touch.x, Screen.height - touch.y) - Gui.Offset;
                return e;
            }
        }
    }
}
