// Stand-in for Unity's physics and camera: box and sphere colliders as boxes, the character
// controller, ray casts from the camera's screen points, and trigger overlaps (run by Engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct Bounds
    {
        public Vector3 min, max;

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }

        internal bool IntersectRay(Ray ray, out float distance)
        {
            float near = float.MinValue, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return false;
            distance = Math.Max(near, 0f);
            return true;
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] private bool enabledFlag = true;
        public bool isTrigger;
        public Vector3 center;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        internal abstract Vector3 Extents { get; }

        /// <summary>
        /// Every collider is an axis-aligned box that ignores rotation and scale, so spheres and
        /// turned boxes are hit where Unity would miss.
        /// </summary>
        internal Bounds Bounds()
        {
            Vector3 c = transform.position + center;
            return new Bounds { min = c - Extents, max = c + Extents };
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents { get { return Vector3.one * radius; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public bool detectCollisions = true;
        internal override Vector3 Extents { get { return new Vector3(radius, height / 2f, radius); } }

        /// <summary>
        /// Move ignores all colliders and returns nothing, unlike Unity, which stops at obstacles
        /// and returns collision flags.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }

        /// <summary>
        /// SimpleMove drops the vertical part and applies no gravity, always returning true where
        /// Unity reports whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.FindAll<Collider>())
            {
                if (!c.enabled || !c.Bounds().IntersectRay(ray, out float distance)) continue;
                hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance });
            }
            // Hits are sorted nearest first here, while Unity gives no order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = RaycastAll(ray).FirstOrDefault(h => h.distance <= maxDistance);
            return hit.collider != null;
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>Names a user layer as the project's tag and layer settings do.</summary>
        public static void SetLayerName(int layer, string layerName)
        {
            while (names.Count <= layer) names.Add("");
            names[layer] = layerName;
        }

        /// <summary>
        /// An unknown name is added as a new layer here, unlike Unity, which returns -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName)) names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        }
    }

    /// <summary>An orthographic camera: a screen point maps to a ray along the camera's forward.</summary>
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 1920f, ScreenHeight = 1080f;
        public float orthographicSize = 10f;

        /// <summary>
        /// With no camera tagged MainCamera, the first enabled camera is returned, where Unity
        /// gives null.
        /// </summary>
        public static Camera main
        {
            get
            {
                List<Camera> cameras = Engine.FindAll<Camera>().Where(c => c.enabled).ToList();
                return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }

        private float UnitsPerPixel { get { return orthographicSize * 2f / ScreenHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + transform.rotation * new Vector3((p.x - ScreenWidth / 2) * UnitsPerPixel, (p.y - ScreenHeight / 2) * UnitsPerPixel, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3(local.x / UnitsPerPixel + ScreenWidth / 2, local.y / UnitsPerPixel + ScreenHeight / 2, local.z);
        }
    }
}
