// Stand-in for UnityEngine's rendering types (Camera, Light, renderers, Material, Shader,
// Texture, Sprite, ParticleSystem, LineRenderer). Plain: they hold their values and draw
// nothing. Camera turns screen points into rays for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; color = m.color; mainTexture = m.mainTexture; foreach (var kv in m.props) props[kv.Key] = kv.Value; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public void SetFloat(int id, float f) => props[id.ToString()] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        public void SetInt(string n, int i) => props[n] = i;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void SetVector(string n, Vector3 v) => props[n] = v;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public bool HasProperty(string n) => true;
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB = 3 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
        byte[] png = ScreenCapture.blankPng;
        /// <summary>Takes PNG bytes: reads the size from the header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            png = data;
            return true;
        }
        public byte[] EncodeToPNG() => png;
        public void ReadPixels(Rect r, int x, int y) { }
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) => Color.white;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture() { }
        public RenderTexture(int w, int h, int depth) { width = w; height = h; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r };
    }

    public enum LightShadows { None, Hard, Soft }
    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1, bounceIntensity = 1;
        public Color color = Color.white;
        public LightShadows shadows;
        public LightType type = LightType.Point;
    }

    public class Renderer : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public Material[] sharedMaterials = new Material[] { new Material() };
        public Material material { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials[0] = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public bool isVisible => on && gameObject.activeInHierarchy;
        public bool receiveShadows = true;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
        readonly Dictionary<int, float> blend = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int i, float w) => blend[i] = w;
        public float GetBlendShapeWeight(int i) => blend.TryGetValue(i, out var w) ? w : 0;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public void SetPositions(Vector3[] p) { points = (Vector3[])p.Clone(); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        static Camera cachedMain;
        static int cachedFrame = -1;
        public static Camera main
        {
            get
            {
                if (cachedFrame != Time.frameCount || cachedMain == null || !cachedMain.isActiveAndEnabled || !cachedMain.CompareTag("MainCamera"))
                {
                    cachedMain = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.isActiveAndEnabled);
                    cachedFrame = Time.frameCount;
                }
                return cachedMain;
            }
        }
        public static Camera current => main;

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic)
            {
                float h = orthographicSize, w = h * aspect;
                Vector3 o = transform.TransformPoint(new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, 0));
                return new Ray(o, transform.forward);
            }
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((p.x / Screen.width * 2 - 1) * t * aspect, (p.y / Screen.height * 2 - 1) * t, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 l = transform.InverseTransformPoint(w);
            if (orthographic) return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(l.z) < 1e-5f ? 1e-5f : l.z;
            return new Vector3((l.x / (z * t * aspect) + 1) / 2 * Screen.width, (l.y / (z * t) + 1) / 2 * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Ray r = ScreenPointToRay(p);
            return r.GetPoint(p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public void Render() { }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        internal float startColorAlpha = 1;
        internal Color startColorValue = Color.white;
        internal bool loop = true;
        internal float duration = 1, rateOverTime = 10;
        // Collision module: a particle flies along the system's forward at startSpeed for
        // startLifetime; the first solid collider on its way gets OnParticleCollision(system's
        // object), and the system's object gets OnParticleCollision(that collider's object).
        [SerializeField] internal bool collides;
        [SerializeField] internal int collidesWith = ~0;
        [SerializeField] internal float lifetime = 5, speed = 5;
        public CollisionModule collision => new CollisionModule(this);
        void Collide()
        {
            if (!collides || !gameObject.activeInHierarchy || !Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, speed * lifetime, collidesWith, QueryTriggerInteraction.Ignore)) return;
            hit.collider.gameObject.SendMessage("OnParticleCollision", gameObject);
            gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject);
        }
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; Collide(); if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Emit(int count) { for (int i = 0; i < count; i++) Collide(); }
        public void Simulate(float t) { }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem p) { ps = p; }
            public MinMaxGradient startColor { get => new MinMaxGradient(ps.startColorValue); set => ps.startColorValue = value.color; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public MinMaxCurve startLifetime { get => ps.lifetime; set => ps.lifetime = value.constant; }
            public MinMaxCurve startSpeed { get => ps.speed; set => ps.speed = value.constant; }
            public MinMaxCurve startSize { get; set; }
            public float simulationSpeed { get; set; }
        }
        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.collides; set => ps.collides = value; }
            public LayerMask collidesWith { get => ps.collidesWith; set => ps.collidesWith = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.playing; set { } }
            public MinMaxCurve rateOverTime { get => new MinMaxCurve(ps.rateOverTime); set => ps.rateOverTime = value.constant; }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
