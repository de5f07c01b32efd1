// Stand-in for UnityEngine's rendering types (Camera, Light, renderers, Material,
// Texture, Sprite, ParticleSystem, LineRenderer). Plain: they hold their values and draw
// nothing. Camera turns screen points into rays for real.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        /// <summary>
        /// Unlike Unity, SetColor and SetVector store nothing.
        /// </summary>
        public void SetColor(string n, Color c) { }
        public void SetVector(string n, Vector4 v) { }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
        byte[] png = ScreenCapture.blankPng;
        /// <summary>Takes PNG bytes: reads the size from the header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity also loads JPG, but this accepts only data whose bytes 1 to 3 read PNG. It
            // takes the size from the big-endian IHDR fields at offsets 16 and 20 and decodes no
            // pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            png = data;
            return true;
        }
        /// <summary>
        /// This returns the bytes last passed to LoadImage, or ScreenCapture.blankPng, rather than
        /// encoding pixels. ReadPixels and Apply change nothing, unlike Unity.
        /// </summary>
        public byte[] EncodeToPNG() => png;
        public void ReadPixels(Rect r, int x, int y) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
    }

    public class Sprite : Object
    {
    }

    public enum LightShadows { None, Hard, Soft }
    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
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
        /// <summary>
        /// Unity's isVisible means seen by some camera, while here it is just enabled and active in
        /// the hierarchy.
        /// </summary>
        public bool isVisible => on && gameObject.activeInHierarchy;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform rootBone;
        public Transform[] bones = new Transform[0];
        public void SetBlendShapeWeight(int i, float w) { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int i, Vector3 p) => points[i] = p;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;
        public float aspect => (float)Screen.width / Screen.height;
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
            return ScreenPointToRay(p).GetPoint(p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);
        internal Color startColorValue = Color.white;
        // Collision module: a particle flies along the system's forward at startSpeed for
        // startLifetime; the first solid collider on its way gets OnParticleCollision(system's
        // object), and the system's object gets OnParticleCollision(that collider's object).
        [SerializeField] internal bool collides;
        [SerializeField] internal int collidesWith = Physics.AllLayers;
        [SerializeField] internal float lifetime = 5, speed = 5;
        public CollisionModule collision => new CollisionModule(this);
        void Collide()
        {
            // Unlike Unity's per-particle simulation, this is one ray cast made at the moment Play
            // is called, and both messages go out at once. Children started by Play(true) run no
            // such check.
            if (!collides || !gameObject.activeInHierarchy || !Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, speed * lifetime, collidesWith, QueryTriggerInteraction.Ignore)) return;
            hit.collider.gameObject.SendMessage("OnParticleCollision", gameObject);
            gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject);
        }
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; Collide(); if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.playing = false; }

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
            public MinMaxCurve startLifetime { get => ps.lifetime; set => ps.lifetime = value.constant; }
            public MinMaxCurve startSpeed { get => ps.speed; set => ps.speed = value.constant; }
        }
        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem p) { ps = p; }
            public bool enabled { get => ps.collides; set => ps.collides = value; }
            public LayerMask collidesWith { get => ps.collidesWith; set => ps.collidesWith = value; }
        }
    }
}
