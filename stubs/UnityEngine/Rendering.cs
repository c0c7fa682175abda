// Stand-in for the engine's rendering: cameras (projection math only), renderers, materials, shaders,
// lights, particle systems, render settings, GUI drawing and textures. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, depth, nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }
        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.width != 0f ? (p.x - r.x) / r.width : 0f, r.height != 0f ? (p.y - r.y) / r.height : 0f, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            float t = TanHalf;
            Vector3 local = new Vector3((v.x * 2f - 1f) * t * aspect, (v.y * 2f - 1f) * t, 1f);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * (local * nearClipPlane), r * local);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = TanHalf, z = l.z, d = Mathf.Abs(z) > 1e-6f ? z : 1e-6f;
            return new Vector3((l.x / (d * t * aspect) + 1f) * 0.5f, (l.y / (d * t) + 1f) * 0.5f, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;

        public Material sharedMaterial { get => shared; set => shared = value; }

        // Reading material gives this renderer its own copy of the shared one, made once.
        public Material material
        {
            get
            {
                if (shared == null) shared = new Material("Default-Material");
                else if (shared.owner != this) shared = new Material(shared) { name = shared.name + " (Instance)" };
                shared.owner = this;
                return shared;
            }
            set { shared = value; if (value != null) value.owner = this; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        internal Renderer owner;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        static readonly int colorId = Shader.PropertyToID("_Color");
        public Shader shader;

        internal Material(string name) { this.name = name; colors[colorId] = Color.white; }
        public Material(Shader shader) : this("") { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor(colorId); set => SetColor(colorId, value); }
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0f;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var v) ? v : default;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal static readonly Dictionary<string, Shader> present = new Dictionary<string, Shader>();

        /// <summary>
        /// Finds only names declared through Host.AddShader; Unity finds any shader included in the
        /// build.
        /// </summary>
        public static Shader Find(string name) => name != null && present.TryGetValue(name, out var s) ? s : null;

        public static int PropertyToID(string name)
        {
            name = name ?? "";
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static void Reset() => present.Clear();
    }

    public static partial class Host
    {
        // Declares a shader present in the build, so that Shader.Find(name) finds it.
        public static void AddShader(string name)
        {
            if (!Shader.present.ContainsKey(name)) Shader.present[name] = new Shader { name = name };
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
        public bool enableEmission = true;
        bool playing;

        public bool isPlaying => playing;
        public void Play(bool withChildren = true) { foreach (var p in Systems(withChildren)) p.playing = true; }
        public void Clear(bool withChildren = true) { }

        ParticleSystem[] Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
        internal static void Reset() => ambientIntensity = 1f;
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect position, Texture image) { }
        internal static void Reset() => color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        static Texture2D white;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public static Texture2D whiteTexture => white ?? (white = new Texture2D(4, 4) { name = "UnityWhite" });
    }

    public class Sprite : Object { }
}
