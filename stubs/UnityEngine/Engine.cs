// Stand-in for the Unity engine (not the engine): its frame loop, scenes, time, input, player prefs and log,
// with only the members that the game's scripts call. Engine is the stand-in's own part that a host drives:
// it registers scenes and prefabs, plays frames and reads what the scripts did.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Scene builders by name: each makes the scene's objects and wires their fields.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        public static bool quit;
        const float frameLength = 0.02f;
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static double time;
        internal static int frameCount;
        internal static string levelToLoad;

        /// <summary>A coroutine, or a method called by InvokeRepeating when method is set.</summary>
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator enumerator;
            public string method;
            public double at;
            public float rate;
            public int frame;
        }

        static IEnumerable<MonoBehaviour> OnActiveObjects() => objects.Where(go => go && go.active).SelectMany(go => go.components).OfType<MonoBehaviour>();

        static List<MonoBehaviour> Behaviours(bool started) => OnActiveObjects().Where(b => b && b.enabled && b.started == started).ToList();

        /// <summary>Calls the public method of that name with no parameters, if the behaviour has one.</summary>
        public static void Send(Component target, string method) {
            var m = target.GetType().GetMethod(method, Type.EmptyTypes);
            if (m == null) return;
            try {
                if (m.Invoke(target, null) is IEnumerator routine) StartCoroutine((MonoBehaviour)target, routine);
            } catch (TargetInvocationException e) {
                LogScriptException(e);
            }
        }

        /// <summary>An exception thrown inside a script is logged as one line, as the engine's console shows it.</summary>
        internal static void LogScriptException(TargetInvocationException e) =>
            Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);

        static void SendAll(string method) {
            foreach (var b in Behaviours(true)) if (b && b.enabled) Send(b, method);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var r = new Routine { owner = owner, enumerator = routine };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r) {
            r.frame = frameCount;
            if (!r.enumerator.MoveNext()) routines.Remove(r);
            else r.at = time + ((r.enumerator.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>
        /// One frame: Awake and Start where due, FixedUpdate and a physics step (not while time stands still),
        /// Update, due coroutines and invokes, LateUpdate, OnPreCull beside an enabled Camera, OnGUI; then the
        /// destroyed objects go and a pending scene loads.
        /// </summary>
        public static void Frame() {
            frameCount++;
            Time.deltaTime = frameLength * Time.timeScale;
            time += Time.deltaTime;
            GUI.shown.Clear();
            GUI.seen.Clear();
            foreach (var b in OnActiveObjects().Where(b => !b.awoken).ToList()) { b.awoken = true; Send(b, "Awake"); }
            foreach (var b in Behaviours(false)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0) {
                SendAll("FixedUpdate");
                foreach (var body in objects.Where(go => go && go.active).Select(go => go.GetComponent<Rigidbody>()).Where(body => body))
                    body.transform.position = body.transform.position + body.velocity * frameLength;
            }
            SendAll("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.owner && r.frame < frameCount && time >= r.at - 1e-6) {
                    if (r.method == null) Step(r);
                    else { r.at += r.rate; Send(r.owner, r.method); }
                }
            SendAll("LateUpdate");
            foreach (var b in Behaviours(true)) if (b.camera is Camera c && c && c.enabled) Send(b, "OnPreCull");
            SendAll("OnGUI");
            objects.RemoveAll(go => !go);
            foreach (var go in objects) go.components.RemoveAll(c => !c);
            routines.RemoveAll(r => !r.owner);
            GUI.pressed = GUI.typed = null;
            Input.keyDown = null;
            if (levelToLoad != null) LoadLevel();
        }

        /// <summary>Every object but those kept by DontDestroyOnLoad goes, and the named scene is built.</summary>
        public static void LoadLevel() {
            string level = levelToLoad;
            levelToLoad = null;
            foreach (var go in objects) if (!go.kept) Object.Destroy(go);
            objects.RemoveAll(go => !go);
            routines.RemoveAll(r => !r.owner);
            Application.loadedLevelName = level;
            scenes[level]();
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    /// <summary>A 1280x720 screen. As in the engine, its size may not be read while a component is constructed.</summary>
    public static class Screen {
        internal static bool constructing;
        public static int width => Size(1280);
        public static int height => Size(720);
        static int Size(int value) => constructing
            ? throw new UnityException("the screen size is not allowed to be read in a MonoBehaviour constructor, read it in Awake or Start instead")
            : value;
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public enum KeyCode { Escape = 27 }

    public struct Touch {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public class Gyroscope {
        public bool enabled;
    }

    public static class Input {
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static readonly Gyroscope gyro = new Gyroscope();
        /// <summary>Stand-in state: the key that the host holds down for one frame.</summary>
        public static KeyCode? keyDown;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class Application {
        public static string loadedLevelName;
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
        public static void Quit() => Engine.quit = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Kept in a plain file in the working directory, written on each Set.</summary>
    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> Read() =>
            File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void SetString(string key, string value) {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Resources {
        public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
