// Stand-in for Unity's engine: Application, PlayerPrefs, Resources and the asset types. Art is
// missing, so every texture is a blank placeholder that carries its name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder of the built game; the host may point it elsewhere.</summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static bool isEditor { get { return false; } }
        public static bool isWebPlayer { get { return false; } }
        public static int loadedLevel { get { return 0; } }
        public static string loadedLevelName = "Interview";
        internal static object levelToLoad;

        public static void Quit() { Engine.QuitRequested = true; }
        public static void LoadLevel(int index) { levelToLoad = index; }
        public static void LoadLevel(string name) { levelToLoad = name; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static string File { get { return Application.dataPath + "/PlayerPrefs.txt"; } }

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return prefs;
        }

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "=" + p.Value);
            System.IO.File.WriteAllLines(File, lines);
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host: makes an asset (a prefab) loadable by name.</summary>
        public static void Register(string name, Object asset) { registered[name] = asset; }

        public static Object Load(string name)
        {
            Object asset;
            return registered.TryGetValue(name, out asset) ? asset : null;
        }

        public static Object Load(string name, Type type)
        {
            Object asset = Load(name);
            if (asset != null && type.IsInstanceOfType(asset)) return asset;
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(name);
            return null;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, ARGB32 }

    public class Texture2D : Texture
    {
        readonly Dictionary<int, Color> pixels = new Dictionary<int, Color>();
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>A blank placeholder carrying the name of the missing art.</summary>
        public Texture2D(string name) : this(1, 1) { this.name = name; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        public Shader(string name) { this.name = name; known[name] = this; }
        public static Shader Find(string name) { Shader s; return name != null && known.TryGetValue(name, out s) ? s : null; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader = Shader.Find("Diffuse") ?? new Shader("Diffuse");
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("Audio: " + name + " plays " + (clip == null ? "nothing" : clip.name)); }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return name == state; }
    }

    /// <summary>Keeps its parameters; there is no controller asset, so its state is always Idle.
    /// The host may stand in for a clip's animation events: when a bool parameter is set to a
    /// value, the named message is sent with each state in turn, Seconds apart, as the clip would.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<AnimationEventStandIn> Events = new List<AnimationEventStandIn>();
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            foreach (AnimationEventStandIn e in Events)
                if (e.Parameter == name && e.Value == value)
                    for (int i = 0; i < e.States.Length; i++) Engine.SendLater(gameObject, e.Message, e.States[i], e.Seconds * (i + 1));
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo("Idle"); }
    }

    public class AnimationEventStandIn
    {
        public string Parameter, Message;
        public bool Value;
        public float Seconds = 0.5f;
        public string[] States;
    }

    public class AnimationState { public float time; }

    /// <summary>Legacy animation: no clips, so nothing is ever playing.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string clip) { return false; }
        public AnimationState this[string clip] { get { return new AnimationState(); } }
    }
}
