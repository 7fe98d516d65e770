// Stand-in for the Unity engine: the player loop (messages, coroutines, invokes), time, input,
// PlayerPrefs, Application, Debug, Screen, Resources and GUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: what Unity's player loop does for a loaded scene.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool endOfFrame;
        }

        class Pending
        {
            public MonoBehaviour owner;
            public string name;
            public float at;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>
        /// A new start: no objects, time zero, the save folder made if new, PlayerPrefs read back from it.
        /// </summary>
        public static void Reset(string saveFolder)
        {
            foreach (var go in GameObject.all.ToArray())
                go.destroyed = true;
            GameObject.all.Clear();
            routines.Clear();
            invokes.Clear();
            Time.frameCount = 0;
            Input.Clear();
            GUI.lastLabel = null;
            Advertisements.Advertisement.testNextResult = Advertisements.ShowResult.Finished;
            Application.persistentDataPath = Directory.CreateDirectory(saveFolder).FullName;
            PlayerPrefs.Load();
        }

        /// <summary>
        /// One frame: time advances FrameTime, then Start, FixedUpdate, Update, due coroutines and
        /// invokes, OnGUI and end-of-frame coroutines; the frame's input is cleared after it.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            var behaviours = GameObject.all.ToArray().SelectMany(g => g.components).OfType<Behaviour>().ToArray();
            foreach (var b in behaviours)
                if (!b.started && Active(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator body)
                        StartRoutine((MonoBehaviour)b, body, null);
                }
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var b in behaviours)
                    if (b.started && Active(b))
                        Send(b, message);
            ResumeRoutines(false);
            foreach (var p in invokes.Where(p => p.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(p);
                Send(p.owner, p.name);
            }
            foreach (var b in behaviours)
                if (b.started && Active(b))
                    Send(b, "OnGUI");
            ResumeRoutines(true);
            Input.Clear();
        }

        static bool Active(Behaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        /// <summary>
        /// The whole hierarchy is active before the first Awake in it; each behaviour gets Awake once,
        /// then OnEnable, or OnDisable when it goes inactive, which also ends its coroutines.
        /// </summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            var found = new List<Behaviour>();
            Collect(go, found);
            foreach (var b in found)
            {
                if (Active(b) != active)
                    continue;
                if (active)
                    Wake(b);
                else
                {
                    Send(b, "OnDisable");
                    routines.RemoveAll(r => r.owner == b);
                }
            }
        }

        static void Collect(GameObject go, List<Behaviour> found)
        {
            found.AddRange(go.components.OfType<Behaviour>());
            foreach (var child in go.transform.children)
                if (child.gameObject.activeSelf)
                    Collect(child.gameObject, found);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (Active(b))
                Send(b, "OnEnable");
        }

        internal static void Forget(Component c)
        {
            routines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(p => p.owner == c);
        }

        /// <summary>
        /// Calls a method by name, private ones included, when the target has one with that many
        /// parameters; an exception in it is printed, as Unity logs it, and the frame goes on.
        /// </summary>
        internal static object Send(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try
            {
                return method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        /// <summary>The first step runs at once, up to the first yield.</summary>
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (body == null)
                return null;
            var routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner, string name) =>
            routines.RemoveAll(r => r.owner == owner && r.name == name);

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
                if (r.endOfFrame == endOfFrame && (endOfFrame || r.frame < Time.frameCount && r.resumeAt <= Time.time + 1e-4f)
                    && routines.Contains(r))
                    Step(r);
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.resumeAt = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        internal static void Invoke(MonoBehaviour owner, string name, float delay) =>
            invokes.Add(new Pending { owner = owner, name = name, at = Time.time + delay });

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(p => p.owner == owner && p.name == name);
    }

    public static class Time
    {
        internal static int frameCount;
        public static float time => frameCount * Engine.FrameTime;
        public static float deltaTime => Engine.FrameTime;
        public static float timeSinceLevelLoad => time;
    }

    public enum KeyCode { Escape, Menu, J }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>Returns what the host set for the current frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>For the host: a key pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) => keys.Add(key);

        /// <summary>For the host: a touch that begins in the next frame.</summary>
        public static void AddTouch(Touch touch) => touches.Add(touch);

        internal static void Clear()
        {
            keys.Clear();
            touches.Clear();
        }
    }

    /// <summary>Kept in memory; Save writes a plain text file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int tab = line.LastIndexOf('\t');
                values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
            }
        }

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string productName => "Game";

        /// <summary>The save folder, set by the host.</summary>
        public static string persistentDataPath { get; internal set; }

        /// <summary>No browser here: prints the URL it would open.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded, so nothing is unloaded.</summary>
        public static void UnloadUnusedAssets() { }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The last label drawn, for the host to show.</summary>
        public static string lastLabel { get; internal set; }

        public static void Label(Rect position, string text, GUIStyle style) => lastLabel = text;
    }
}
