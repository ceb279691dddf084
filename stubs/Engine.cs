// Stand-in for the Unity engine: only the members the game's scripts call, and the engine's own loop
// (Awake, Start, Update, coroutines, OnApplicationPause, scene reload). It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> roots = new List<GameObject>();
        public static Action sceneBuilder;
        public static bool quitRequested;
        private static bool reloadRequested;
        private static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void LoadScene()
        {
            roots.Clear();
            routines.Clear();
            awoken.Clear();
            started.Clear();
            reloadRequested = false;
            sceneBuilder();
        }

        public static void RequestReload()
        {
            reloadRequested = true;
        }

        public static bool Busy
        {
            get { return routines.Count > 0 || reloadRequested; }
        }

        public static IEnumerable<GameObject> Active()
        {
            return roots.ToList().SelectMany(root => root.Tree()).Where(go => go.activeInHierarchy);
        }

        public static IEnumerable<T> ActiveOf<T>()
        {
            return Active().SelectMany(go => go.components.OfType<T>());
        }

        public static void Send(string message, params object[] args)
        {
            foreach (var behaviour in ActiveOf<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, args);
            }
        }

        private static void Call(MonoBehaviour behaviour, string message, object[] args)
        {
            if (!behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("[exception] " + e.InnerException);
            }
        }

        public static void Frame()
        {
            if (reloadRequested)
            {
                LoadScene();
            }
            Time.time += Time.deltaTime;
            var behaviours = ActiveOf<MonoBehaviour>().ToList();
            behaviours.Where(b => awoken.Add(b)).ToList().ForEach(b => Call(b, "Awake", null));
            behaviours.Where(b => started.Add(b)).ToList().ForEach(b => Call(b, "Start", null));
            behaviours.ForEach(b => Call(b, "Update", null));
            foreach (var routine in routines.ToList())
            {
                routines.Remove(routine);
                if (routine.owner.gameObject.activeInHierarchy && routine.until <= Time.time && !(routine.routine.Current is WWW www && !www.isDone))
                {
                    Step(routine.owner, routine.routine);
                }
                else if (routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Add(routine);
                }
            }
        }

        public static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                routines.Add((owner, routine, wait == null ? 0 : Time.time + wait.seconds));
            }
        }
    }

    public class Object
    {
        public string name { get; set; }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveOf<T>().FirstOrDefault();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<object, object>();
            var copy = (original as GameObject).Copy(map);
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value != null && map.ContainsKey(value))
                        {
                            field.SetValue(component, map[value]);
                        }
                    }
                }
            }
            return copy as T;
        }

        /// <summary>
        /// Destroy here accepts only a GameObject and unlists it at once; Unity also destroys
        /// components and carries out the destruction after the current Update loop.
        /// </summary>
        public static void Destroy(Object target)
        {
            var go = target as GameObject;
            go.transform.SetParent(null, false);
            Engine.roots.Remove(go);
        }
    }

    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return this.activeSelf && (this.transform.parent == null ? Engine.roots.Contains(this) : this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        /// <summary>
        /// AddComponent only attaches the component, and Awake waits for the next Engine.Frame;
        /// Unity calls Awake during AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return this.components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(go => go.name == name);
        }

        public IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(this.transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(this.name);
            copy.activeSelf = this.activeSelf;
            copy.components.Clear();
            map[this] = copy;
            foreach (var component in this.components)
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            foreach (var child in this.transform.children)
            {
                child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)this.MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Clearing the parent here does not put the object back into Engine.roots, so it drops out
        /// of the scene; in Unity it becomes a root object.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = newParent;
            newParent?.children.Add(this);
            if (newParent != null)
            {
                Engine.roots.Remove(this.gameObject);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = 1;
        }

        /// <summary>
        /// t is not clamped and alpha is always 1, unlike Unity's Color.Lerp, which clamps t to
        /// 0..1 and blends alpha too.
        /// </summary>
        public static Color Lerp(Color from, Color to, float t)
        {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t);
        }

        /// <summary>
        /// Prints hex such as #RRGGBB, where Unity's Color.ToString prints RGBA with float
        /// channels.
        /// </summary>
        public override string ToString()
        {
            return "#" + string.Concat(new[] { this.r, this.g, this.b }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(this, routine);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // 本物のHTTP GET
    public class WWW
    {
        private static HttpClient client = new HttpClient();
        private Task task;

        public WWW(string url)
        {
            this.task = this.Get(url);
        }

        private async Task Get(string url)
        {
            try
            {
                var response = await client.GetAsync(url);
                this.text = await response.Content.ReadAsStringAsync();
                this.error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                this.text = string.Empty;
                this.error = e.Message;
            }
        }

        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return this.task.IsCompleted; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// deltaTime is a fixed 1/60 s, and Frame adds it to time however much real time passes,
        /// unlike Unity, where both follow the measured frame time.
        /// </summary>
        public static float deltaTime = 1f / 60;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=')[0], l => l.Substring(l.IndexOf('=') + 1).Replace("\\n", "\n")) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var s) && int.TryParse(s, out var v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var s) ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save or a normal quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.Replace("\n", "\\n")));
        }
    }

    public enum SystemLanguage
    {
        ChineseTraditional,
        Japanese
    }

    public static class Application
    {
        public static string persistentDataPath = "save";
        public static int targetFrameRate;
        public static int loadedLevel = 0;
        public static string loadedLevelName = "Main";
        public static SystemLanguage systemLanguage = SystemLanguage.ChineseTraditional;

        /// <summary>
        /// Only prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[application] quit");
            Engine.quitRequested = true;
        }

        /// <summary>
        /// The level argument is ignored: the one scene is rebuilt at the start of the next
        /// Engine.Frame, where Unity loads the named or numbered level.
        /// </summary>
        public static void LoadLevel(int level)
        {
            Engine.RequestReload();
        }

        public static void LoadLevel(string level)
        {
            Engine.RequestReload();
        }

        // 画面は描画しないので空の1x1 PNGを書く
        public static void CaptureScreenshot(string fileName)
        {
            // The file is written during the call, while Unity writes the screenshot only after
            // the current frame is rendered.
            Directory.CreateDirectory(persistentDataPath);
            File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/58BAwAI/AL+hc2rNAAAAABJRU5ErkJggg=="));
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            Console.WriteLine("[audio] playing " + this.clip.name);
        }

        public void Stop()
        {
            Console.WriteLine("[audio] stopped");
        }
    }
}
