// A plain stand-in for the Unity engine's cameras, colliders, renderers, audio, animator and device:
// nothing is drawn, played or vibrated; each keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera that looks straight down the Y axis.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        /// <summary>
        /// Ignores the camera's rotation and projection, unlike Unity: the ray starts at the
        /// camera's height and points down -Y, and the screen centre 640,360 maps to the camera's
        /// own x and z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 point)
        {
            var p = transform.position;
            return new Ray(new Vector3(
                p.x + (point.x / Screen.width - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height,
                p.y,
                p.z + (point.y / Screen.height - 0.5f) * 2 * orthographicSize), new Vector3(0, -1, 0));
        }
    }

    /// <summary>A box at the transform's position, of its localScale.</summary>
    public class BoxCollider : Component { }

    public static class Physics
    {
        // The nearest box that the ray meets, with the point where it enters.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            var nearest = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                var bounds = new Bounds(box.transform.position, box.transform.localScale);
                float near = 0, far = float.MaxValue;
                for (var i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = bounds.min[i], hi = bounds.max[i];
                    if (d == 0)
                    {
                        if (o < lo || o > hi) near = float.MaxValue;
                        continue;
                    }
                    near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
                    far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hit.point = ray.origin + ray.direction * near;
                    hit.transform = box.transform;
                }
            }
            return nearest < float.MaxValue;
        }
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        // The first read gives this renderer its own copy, as in Unity.
        public Material material
        {
            get
            {
                if (!own) sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                own = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                own = false;
            }
        }

        /// <summary>
        /// A box of localScale at the position, not the bounds of any mesh as in Unity.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float widthMultiplier = 1;
        List<Vector3> points = new List<Vector3>();

        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public int GetPositions(Vector3[] positions)
        {
            var n = Math.Min(points.Count, positions.Length);
            points.CopyTo(0, positions, 0, n);
            return n;
        }

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(points.Count > 0 ? points[0] : transform.position, Vector3.zero);
                foreach (var p in points) b.Encapsulate(new Bounds(p, Vector3.zero));
                return b;
            }
        }

        // Drops points by the Ramer-Douglas-Peucker rule.
        public void Simplify(float tolerance)
        {
            if (points.Count < 3) return;
            var keep = new bool[points.Count];
            keep[0] = keep[points.Count - 1] = true;
            Mark(0, points.Count - 1, tolerance, keep);
            points = points.Where((p, i) => keep[i]).ToList();
        }

        void Mark(int first, int last, float tolerance, bool[] keep)
        {
            int index = -1;
            var worst = tolerance;
            for (var i = first + 1; i < last; i++)
            {
                var d = Distance(points[i], points[first], points[last]);
                if (d > worst) (worst, index) = (d, i);
            }
            if (index < 0) return;
            keep[index] = true;
            Mark(first, index, tolerance, keep);
            Mark(index, last, tolerance, keep);
        }

        static float Distance(Vector3 p, Vector3 a, Vector3 b)
        {
            var ab = b - a;
            var length = Vector3.Dot(ab, ab);
            var t = length == 0 ? 0 : Math.Clamp(Vector3.Dot(p - a, ab) / length, 0, 1);
            return (p - (a + ab * t)).magnitude;
        }
    }

    public class AudioSource : Component
    {
        bool paused;
        public bool isPlaying { get; private set; }
        public void Play() => (isPlaying, paused) = (true, false);
        public void Stop() => (isPlaying, paused) = (false, false);
        public void Pause() => (paused, isPlaying) = (isPlaying, false);
        public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    /// <summary>The device: vibrating only counts the calls.</summary>
    public static class Handheld
    {
        public static int Vibrations;
        public static void Vibrate() => Vibrations++;
    }
}
