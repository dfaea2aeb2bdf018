// Stand-in for the rest of the Unity engine the scripts call: camera, input, screen, application, PlayerPrefs,
// Random, Resources, scenes, animator, audio, particles, renderers and the plain asset holders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum SystemLanguage { Chinese, English, Japanese, Korean, Thai, ChineseSimplified, ChineseTraditional, Unknown }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public class Shader : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Avatar : Object { }
    public class AudioClip : Object { public float length = 1f; }
    public class Material : Object { public Shader shader { get; set; } }
    public struct AnimatorStateInfo { }
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; }

    public class Renderer : Component
    {
        Material mat;
        public Bounds localBounds = new Bounds(new Vector3(0f, 0.5f, 0f), Vector3.one);
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        /// <summary>
        /// Scales the local box by lossyScale and shifts it by position but never rotates it,
        /// whereas Unity's bounds enclose the rotated mesh in world space.
        /// </summary>
        public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + Vector3.Scale(localBounds.center, s), Vector3.Scale(localBounds.size, s)); } }
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 degrees here, while Unity's Camera has a settable
        /// fieldOfView that its ray and screen conversions use.
        /// </summary>
        public const float FieldOfView = 60f;
        public CameraClearFlags clearFlags { get; set; }
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineLoop.Objects())
                    if (g.activeInHierarchy && g.tag == "MainCamera") { Camera c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
        static float Tan { get { return (float)Math.Tan(FieldOfView * Math.PI / 360.0); } }
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 d = new Vector3((pos.x / Screen.width * 2f - 1f) * Tan * aspect, (pos.y / Screen.height * 2f - 1f) * Tan, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            if (l.z <= 0.01f) return new Vector3(-1f, -1f, l.z);
            return new Vector3((l.x / l.z / (Tan * aspect) + 1f) * 0.5f * Screen.width, (l.y / l.z / Tan + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        /// <summary>
        /// Empty in this stub, so the button arrays keep their values; Unity clears all input here.
        /// </summary>
        public static void ResetInputAxes() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 480, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static bool quitting;
        /// <summary>
        /// Always Android here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "th": return SystemLanguage.Thai;
                    case "zh": return SystemLanguage.Chinese;
                    default: return SystemLanguage.English;
                }
            }
        }
        /// <summary>
        /// Saves prefs and only sets a flag, whereas Unity's Quit shuts the application down.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); quitting = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string File { get { return Environment.GetEnvironmentVariable("UNITY_PREFS") ?? "prefs.json"; } }
        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
                }
                return data;
            }
        }
        /// Forgets what was read, so the next access reads the file again (a new start).
        public static void Reload() { data = null; }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Data[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Data)); }
    }

    public static class Random
    {
        static System.Random rng;
        static System.Random Rng
        {
            get
            {
                if (rng == null)
                {
                    string s = Environment.GetEnvironmentVariable("UNITY_SEED");
                    rng = s != null ? new System.Random(int.Parse(s)) : new System.Random();
                }
                return rng;
            }
        }
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>
        /// NextDouble stays below 1, so this never returns maxInclusive itself, though Unity's
        /// float Range can.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)Rng.NextDouble() * (maxInclusive - minInclusive); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : Rng.Next(minInclusive, maxExclusive); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        /// The host registers each prefab as a builder under its Resources path.
        public static void Register(string path, Func<GameObject> builder) { prefabs[path] = new GameObject(path, builder); }
        public static Object Load(string path) { return prefabs.TryGetValue(path, out GameObject g) ? g : null; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Parameters are only stored; no states or animation run, unlike Unity's Animator.
        /// </summary>
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public Avatar avatar { get; set; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float f) ? f : 0f; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        float until = -1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get { return until >= 0f && (loop || Time.time < until); } }
        /// <summary>
        /// No sound plays, and isPlaying only follows the clip length; with no clip it still counts
        /// one second, where Unity plays nothing.
        /// </summary>
        public void Play() { until = Time.time + (clip != null ? clip.length : 1f); }
        public void Stop() { until = -1f; }
    }

    public class ParticleSystem : Component
    {
        float until = -1f;
        public float duration = 1f;
        public int maxParticles { get; set; }
        public bool isPlaying { get { return until >= 0f && Time.time < until; } }
        public void Play() { until = Time.time + duration; }
        public void Stop() { until = -1f; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static int current;
        public static int activeSceneIndex { get { return current; } }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.pendingScene = sceneBuildIndex; }
    }
}
