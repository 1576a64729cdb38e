// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and
// UnityEngine.SocialPlatforms): only the members that the game's scripts call, plus what the console
// host needs to do the engine's part. Rotation is about z only, and nothing is drawn; Engine.cs runs
// the frames and the physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its components, tag, active state and place, at the root.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, and none of its children are copied; any other
            // Object leaves source null and throws. Unity's Instantiate clones any Object,
            // children included.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy as T;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            // Results come in the order the objects were created, which Unity does not promise.
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent, unlike Unity, which sends them when the active
            // state changes.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls them inside AddComponent
            // on an active object. Start waits for the next Engine.Frame.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag is accepted and an unknown one gives null, unlike Unity, which throws for a
            // tag that is not defined.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Returns nothing, and the routine keeps running when its object goes inactive, unlike
        /// Unity, which stops the coroutines of a deactivated GameObject.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Send(this, methodName));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Later(this, methodName, time);
        }
    }

    /// <summary>
    /// Turns about z only. The world place is the parent's plus the local place turned by the
    /// parent's world angle; the parent's scale is not applied.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        float angle;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        float ParentAngle => parent == null ? 0 : parent.WorldAngle;
        float WorldAngle => ParentAngle + angle;

        /// <summary>
        /// Keeps the world place and angle, as Unity's does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 place = position;
                float worldAngle = WorldAngle;
                parentTransform = value;
                position = place;
                angle = worldAngle - ParentAngle;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turn(localPosition, parent.WorldAngle); }
            set { localPosition = parent == null ? value : Turn(value - parent.position, -parent.WorldAngle); }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); }
            set { angle = value.z; }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle, 360)); }
            set { angle = value.z - ParentAngle; }
        }

        public Quaternion localRotation => new Quaternion { eulerAngles = localEulerAngles };

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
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

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Leaves out max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = Repeat(b - a, 360);
            return a + (delta > 180 ? delta - 360 : delta) * Clamp01(t);
        }
    }

    public enum KeyCode { Space = 32 }

    /// <summary>
    /// The host presses a key or a mouse button for one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
        public static void Press(KeyCode key) => keys.Add(key);
        public static void Click(int button) => buttons.Add(button);
    }

    /// <summary>
    /// Keeps its parameters and the last trigger for the host to read.
    /// </summary>
    public class Animator : Component
    {
        /// <summary>
        /// Parameters are untyped and any name reads 0 until set, while Unity's Animator knows only
        /// the typed parameters of its controller.
        /// </summary>
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public string trigger;

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => trigger = name;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public int GetInteger(string name) => (int)GetFloat(name);
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        internal Vector3 force;
        internal BoxCollider ground;

        public void AddForce(Vector3 force) => this.force += force;
    }

    /// <summary>
    /// A unit box scaled by localScale and turned by its world z angle.
    /// </summary>
    public class BoxCollider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Prints the clip's name in place of playing it.
    /// </summary>
    public class AudioSource : Component
    {
        public bool mute;

        /// <summary>
        /// volumeScale is ignored, whereas Unity scales the clip's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + clip.name);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working folder, read and written on each call.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;
        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field, unlike Unity's Renderer.material, which hands back a copy of the material
        /// named with " (Instance)" on first read.
        /// </summary>
        public Material material;
    }

    public class Material : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// Nothing is drawn, so a rectangle keeps nothing.
    /// </summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, where Unity reports the real screen or window.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    /// <summary>
    /// Keeps color and depth and draws nothing.
    /// </summary>
    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        public static int depth;

        public static void DrawTexture(Rect position, Texture2D image)
        {
        }
    }

    public enum EventType { Repaint = 7 }

    /// <summary>
    /// The engine calls OnGUI once a frame, as the repaint event.
    /// </summary>
    public class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Repaint;
    }

    public static class Application
    {
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Hands each call on to the active platform, which a platform's Activate sets.
    /// </summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Loads the scenes that the host registers by build index.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Removes every object, then builds the scene and sends OnLevelWasLoaded to its scripts.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene goes and the new one is built at once, inside this call, while Unity
            // loads a scene on the next frame. An index never registered throws from the
            // dictionary instead of logging an error.
            Engine.Clear();
            active = sceneBuildIndex;
            builders[sceneBuildIndex]();
            foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Engine.Send(script, "OnLevelWasLoaded", sceneBuildIndex);
            }
        }
    }
}
