// Stand-in for Unity's player loop: it runs the loaded scene one frame at a time (Awake, Start,
// physics, Update, coroutines and invokes, navigation, LateUpdate, UI fades, OnGUI for each GUI
// event, destroys and scene loads). Step and Load are the host's part; everything else is what
// Unity does for scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every object of the loaded scene, children included, in the order they came in.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        internal static int pending_load = -1;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public float wake; public int frame; }
        class Timer { public Component owner; public float at, repeat; public Action act; }

        /// <summary>Takes go and its children out of the scene: a prefab, found and run only once copied in.</summary>
        public static void Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
        }

        /// <summary>Replaces the scene with the build's scene at index and wakes it.</summary>
        public static void Load(int index, bool announce = false)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            routines.Clear();
            timers.Clear();
            doomed.Clear();
            Physics.overlaps.Clear();
            pending_load = -1;
            Application.loadedLevel = index;
            SceneManager.builders[SceneManager.scenes[index]]();
            foreach (GameObject go in objects.ToList()) Wake(go);
            if (announce)
            {
                foreach (MonoBehaviour b in Live<MonoBehaviour>()) Call(b, "OnLevelWasLoaded", index);
                Application.shown("scene loaded: " + SceneManager.scenes[index]);
            }
        }

        /// <summary>Runs one frame of the given real seconds.</summary>
        public static void Step(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && b.isActiveAndEnabled)
                {
                    Awake(b);
                    b.started = true;
                    Call(b, "Start");
                }
            Physics.Step();
            Each("Update");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && Time.frameCount > r.frame && Time.time >= r.wake) Resume(r);
            foreach (Timer t in timers.ToList())
                if (Time.time >= t.at && timers.Contains(t) && (t.owner == null || t.owner.gameObject.activeInHierarchy))
                {
                    if (t.repeat > 0) t.at += t.repeat;
                    else timers.Remove(t);
                    Guard(t.act);
                }
            foreach (NavMeshAgent agent in Live<NavMeshAgent>()) agent.Walk();
            Each("LateUpdate");
            foreach (UI.Graphic g in Live<UI.Graphic>(false)) g.Fade();
            GUI.drawn.Clear();
            foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
            {
                Event.current = new Event { type = type };
                Each("OnGUI");
            }
            Input.down.Clear();
            ControlFreak2.CF2Input.clicked = false;
            foreach (Object o in doomed.ToList()) Remove(o);
            doomed.Clear();
            if (pending_load >= 0) Load(pending_load, true);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, message);
        }

        /// <summary>The components of type T on active objects of the scene (enabled ones unless all).</summary>
        internal static List<T> Live<T>(bool enabledOnly = true) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !enabledOnly || !(c is Behaviour b) || b.enabled).ToList();

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (b.enabled) Awake(b);
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                go.transform.Link(null);
                foreach (GameObject each in Tree(go)) { each.destroyed = true; objects.Remove(each); }
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            routines.RemoveAll(r => r.owner.destroyed || r.owner.gameObject.destroyed);
            timers.RemoveAll(t => t.owner != null && (t.owner.destroyed || t.owner.gameObject.destroyed));
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        /// <summary>Calls a method of target by name, private ones too, with an argument where it takes one.</summary>
        public static void Call(Component target, string name, object arg = null)
        {
            MethodInfo m = Method(target, name);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            Guard(() => m.Invoke(target, args));
        }

        /// <summary>The method of target's class by that name, private ones too, or null.</summary>
        internal static MethodInfo Method(Component target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        /// <summary>Sends a message to every behaviour of go, as Unity's messages and animation events do.</summary>
        internal static void Send(GameObject go, string name, object arg = null)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, name, arg);
        }

        /// <summary>An exception in a callback is logged and the frame goes on.</summary>
        static void Guard(Action act)
        {
            try { act(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body, string name = null)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            Resume(r);
            return new Coroutine { routine = body };
        }

        static void Resume(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            routines.Remove(r);
            if (!more) return;
            r.frame = Time.frameCount;
            r.wake = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        internal static void Stop(IEnumerator body) => routines.RemoveAll(r => r.body == body);

        internal static void Stop(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);

        internal static void After(Component owner, float delay, float repeat, Action act) =>
            timers.Add(new Timer { owner = owner, at = Time.time + delay, repeat = repeat, act = act });
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static class Application
    {
        public static int loadedLevel;
        /// <summary>Where the device shows what the game opens, starts or loads; the host prints it.</summary>
        public static Action<string> shown = Console.WriteLine;
        public static bool quit;

        /// <summary>Loads the build's scene of that name at the end of the frame.</summary>
        public static void LoadLevelAsync(string name)
        {
            int index = SceneManager.scenes.IndexOf(name);
            if (index < 0) Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else LoadLevelAsync(index);
        }

        public static void LoadLevelAsync(int index) => Engine.pending_load = index;

        public static void OpenURL(string url) => shown("URL opened: " + url);

        public static void Quit()
        {
            PlayerPrefs.Save();
            quit = true;
            shown("quit");
        }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum KeyCode { B, M, N, O, P, Z }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The host's part: the key goes down for this frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        /// <summary>Draws a line in the editor's scene view, which this stand-in has none of.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        /// <summary>This frame's drawn textures with the colour each was drawn in, for the host to show.</summary>
        public static readonly List<(Texture texture, Color color)> drawn = new List<(Texture, Color)>();
        /// <summary>Draws only on the repaint event, as Unity's GUI does.</summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            if (Event.current.type == EventType.Repaint) drawn.Add((image, color));
        }
    }

    public enum EventType { Layout, Repaint }

    /// <summary>The GUI event that OnGUI is called for: each frame a layout event, then a repaint.</summary>
    public class Event
    {
        public static Event current;
        public EventType type;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The build's scene list: the host adds each scene's name with the code that builds it.</summary>
    public static class SceneManager
    {
        public static readonly List<string> scenes = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Add(string name, Action build)
        {
            scenes.Add(name);
            builders[name] = build;
        }
    }
}
