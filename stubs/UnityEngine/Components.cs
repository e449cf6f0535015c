// Stand-in for Unity's rendering, audio, animation, particle and 2D physics components. They hold
// the values that the scripts set and read: nothing is drawn, played or simulated. Physics2D's
// queries answer from the enabled 2D colliders in the scene, each taken as a unit box scaled by its
// transform; collision callbacks are delivered by the host, as Unity's physics would.
using System;
using System.Collections.Generic;
using System.IO;
using BitMiracle.LibJpeg;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer owner;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
        public Color color { get; set; }
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material[] mats = new Material[1];
        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        /// <summary>The material asset, shared with other renderers.</summary>
        public Material sharedMaterial { get { return mats[0]; } set { mats[0] = value; } }

        // Reading gives this renderer's own copies, named "<name> (Instance)", as in Unity.
        public Material material { get { return Own()[0]; } set { mats[0] = value; } }
        public Material[] materials { get { return (Material[])Own().Clone(); } set { mats = (Material[])value.Clone(); } }

        Material[] Own()
        {
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null && mats[i].owner != this) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)", owner = this };
            return mats;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// Each property hands back the stored array itself, whereas Unity's mesh returns a copy,
        /// so editing an array read from here changes the mesh.
        /// </summary>
        public Vector3[] vertices { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
        public int subMeshCount { get; set; }
        /// <summary>
        /// The submesh index is ignored and all triangles come back; Unity returns only that
        /// submesh's triangles.
        /// </summary>
        public int[] GetTriangles(int submesh) { return triangles; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Texture : Object { }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        internal int width, height;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum TextureFormat { RGB24 = 3 }

    public sealed class Texture2D : Texture
    {
        int width, height;
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }

        // Nothing is drawn, so the pixels read stay blank.
        public void ReadPixels(Rect source, int destX, int destY) { }

        public byte[] EncodeToJPG()
        {
            // Encodes an all-black image of the texture's size whatever was read before, whereas
            // Unity encodes the texture's pixels.
            var rows = new SampleRow[height];
            for (int i = 0; i < height; i++) rows[i] = new SampleRow(new byte[width * 3], width, 8, 3);
            using (var image = new JpegImage(rows, Colorspace.RGB))
            using (var stream = new MemoryStream())
            {
                image.WriteJpeg(stream);
                return stream.ToArray();
            }
        }
    }

    public sealed class Sprite : Object { }

    public class Canvas : Behaviour { }

    public sealed class Camera : Behaviour
    {
        float _fieldOfView = 60f, _orthographicSize = 5f;
        public bool orthographic { get; set; }
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
        public RenderTexture targetTexture { get; set; }
        /// <summary>How many times the camera was rendered by hand.</summary>
        public int renders;
        public void Render() { renders++; }

        // For an orthographic camera, from its position and size over the screen's width and height.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = orthographicSize, aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            // The camera's rotation is ignored here, unlike Unity. With an 800 by 600 screen, size
            // 5 and the camera at the origin, the screen point (800, 600, 10) gives (6.67, 5, 10).
            return new Vector3(p.x + (position.x / Screen.width * 2f - 1f) * half * aspect, p.y + (position.y / Screen.height * 2f - 1f) * half, p.z + position.z);
        }
    }

    public enum FFTWindow { Hamming = 2 }

    public sealed class AudioClip : Object
    {
        internal string path;
        public bool isReadyToPlay { get { return path == null || File.Exists(path); } }
    }

    public sealed class AudioSource : Behaviour
    {
        float _volume = 1f;
        public AudioClip clip { get; set; }
        public float time { get; set; }
        public float volume { get { return _volume; } set { _volume = value; } }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the flag changes: time never moves on and isPlaying stays true, whereas Unity
        /// advances time and stops at the end of a clip that does not loop.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        // Nothing is played, so the spectrum is silence.
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }

    public class WWW
    {
        readonly string path;
        AudioClip clip;
        public WWW(string url) { path = url.StartsWith("file://") ? url.Substring(7) : url; }
        internal bool isDone { get { return File.Exists(path); } }
        // A clip named after the file, ready once the file is there.
        public AudioClip audioClip
        {
            get { return clip ?? (clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path.Replace('\\', '/')), path = path }); }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public sealed class Animator : Behaviour
    {
        /// <summary>The state that plays; the host moves it on as the animation asset would.</summary>
        public string state;
        public void Play(string stateName) { state = stateName; }
        public void Stop() { state = null; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public sealed class Animation : Behaviour
    {
        public int plays;
        public bool Play() { plays++; return true; }
    }

    public struct Particle
    {
        public Vector3 position { get; set; }
        public Color color { get; set; }
        public float energy { get; set; }
    }

    public class ParticleEmitter : Component
    {
        Particle[] _particles = new Particle[0];
        public bool emit { get; set; }
        public Particle[] particles { get { return (Particle[])_particles.Clone(); } set { _particles = (Particle[])value.Clone(); } }
        public void Emit() { Emit(1); }
        public void Emit(int count)
        {
            var list = new List<Particle>(_particles);
            // New particles sit at the emitter, white with energy 1, and none ever ages or dies;
            // Unity's emitter uses its own size, energy and velocity settings.
            for (int i = 0; i < count; i++) list.Add(new Particle { position = transform.position, energy = 1f, color = Color.white });
            _particles = list.ToArray();
        }
    }

    public sealed class EllipsoidParticleEmitter : ParticleEmitter { }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Applies no force in this stub; Unity pushes the body away from the explosion.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public enum RigidbodyType2D { Dynamic = 0, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool freezeRotation { get; set; }
    }

    public class Collider : Component { }
    public sealed class BoxCollider : Collider { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }
    public sealed class BoxCollider2D : Collider2D { }
    public sealed class CircleCollider2D : Collider2D { }
    public sealed class PolygonCollider2D : Collider2D { }

    /// <summary>What the host hands to OnCollisionEnter2D and the like.</summary>
    public class Collision2D
    {
        readonly GameObject other;
        public Collision2D(GameObject other) { this.other = other; }
        public GameObject gameObject { get { return other; } }
        public Transform transform { get { return other.transform; } }
    }

    public class Joint2D : Behaviour { }
    public class AnchoredJoint2D : Joint2D { }

    public struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public sealed class WheelJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor { get; set; }
        public bool useMotor { get; set; }
    }

    public struct RaycastHit2D
    {
        internal Collider2D hit;
        internal float distance;
        public Collider2D collider { get { return hit; } }
        public Transform transform { get { return hit != null ? hit.transform : null; } }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.hit != null; }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { }

        // Every layer but Ignore Raycast (2), as Unity's default.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return First(Cast(origin, direction, distance, ~(1 << 2))); }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask).ToArray(); }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            float length = Vector2.Distance(start, end);
            return First(Cast(start, length == 0 ? Vector2.zero : new Vector2((end.x - start.x) / length, (end.y - start.y) / length), length, layerMask));
        }

        static RaycastHit2D First(List<RaycastHit2D> hits) { return hits.Count > 0 ? hits[0] : new RaycastHit2D(); }

        // Hits against each enabled collider's box, nearest first; a ray that starts inside a box hits it at once.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = length == 0 ? Vector2.zero : new Vector2(direction.x / length, direction.y / length);
            var hits = new List<RaycastHit2D>();
            foreach (GameObject g in Host.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                Collider2D c = g.GetComponent<Collider2D>();
                if (c == null || !c.enabled) continue;
                Vector3 p = g.transform.position, s = g.transform.lossyScale;
                float near = 0f, far = distance;
                if (!Slab(origin.x, d.x, p.x, Math.Abs(s.x) / 2, ref near, ref far) || !Slab(origin.y, d.y, p.y, Math.Abs(s.y) / 2, ref near, ref far)) continue;
                hits.Add(new RaycastHit2D { hit = c, distance = near, point = new Vector2(origin.x + d.x * near, origin.y + d.y * near) });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool Slab(float o, float d, float center, float half, ref float near, ref float far)
        {
            float lo = center - half, hi = center + half;
            if (d == 0) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            near = Math.Max(near, t1);
            far = Math.Min(far, t2);
            return near <= far;
        }
    }
}
