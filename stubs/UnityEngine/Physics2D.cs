// Stand-in for the game engine's 2D physics and what the camera sees (UnityEngine): bodies,
// axis-aligned box colliders, line casts, cameras and sprite renderers. No rendering.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool simulated = true;
        /// <summary>A kinematic body is moved only by its velocity; bodies stand on it as on ground.</summary>
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force;

        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0; }
        public void AddForce(Vector2 force) { this.force = this.force + force; }
        /// <summary>
        /// Sets the position at once and keeps z; Unity moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 box { get { return Vector2.zero; } }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool live { get { return enabled && gameObject.activeInHierarchy && !gameObject.asset; } }

        /// <summary>The box in world space: its centre and half sizes.</summary>
        internal void Bounds(out Vector2 center, out Vector2 half)
        {
            // Only the offset turns with the object; the half sizes stay along the axes, unlike
            // Unity, where the box turns too.
            var s = transform.lossyScale;
            var o = Transform.Rotated(new Vector3(offset.x * s.x, offset.y * s.y, 0), transform.angle);
            center = (Vector2)transform.position + (Vector2)o;
            half = new Vector2(Mathf.Abs(box.x * s.x) / 2, Mathf.Abs(box.y * s.y) / 2);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 box { get { return size; } }
    }

    /// <summary>Taken as its box.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 box { get { return size; } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics2D
    {
        /// <summary>The pull on dynamic bodies, times their gravityScale.</summary>
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>The nearest collider on those layers that the segment crosses.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var c in Host.Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out var center, out var half);
                float t0 = 0, t1 = 1;
                if (Clip(start.x, end.x, center.x - half.x, center.x + half.x, ref t0, ref t1)
                    && Clip(start.y, end.y, center.y - half.y, center.y + half.y, ref t0, ref t1) && t0 < nearest)
                {
                    nearest = t0;
                    hit.collider = c;
                }
            }
            return hit;
        }

        private static bool Clip(float a, float b, float min, float max, ref float t0, ref float t1)
        {
            float d = b - a;
            if (d == 0) return a >= min && a <= max;
            float u = (min - a) / d, v = (max - a) / d;
            if (u > v) { var w = u; u = v; v = w; }
            t0 = Math.Max(t0, u);
            t1 = Math.Min(t1, v);
            return t0 <= t1;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        private const float aspect = 16f / 9f, ScreenWidth = 1920, ScreenHeight = 1080;

        public static Camera main
        {
            get
            {
                var go = Host.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Uses a fixed 1920x1080 screen at 16:9 and ignores the camera's rotation, where Unity
        /// uses the real screen and the full camera transform; x 1920 with size 5 lands about 8.89
        /// right of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x / ScreenWidth - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (position.y / ScreenHeight - 0.5f) * 2 * orthographicSize, position.z);
        }

        internal bool Sees(Vector3 point)
        {
            var p = transform.position;
            return enabled && gameObject.activeInHierarchy && Mathf.Abs(point.x - p.x) <= orthographicSize * aspect
                && Mathf.Abs(point.y - p.y) <= orthographicSize;
        }
    }

    public class Renderer : Behaviour
    {
        [NonSerialized] internal bool wasVisible;

        /// <summary>
        /// Tests only the object's position against each camera's box, not the renderer's bounds;
        /// in Unity any overlap of the bounds with a camera's view counts.
        /// </summary>
        public bool isVisible
        {
            get
            {
                return enabled && gameObject.activeInHierarchy && !gameObject.asset
                    && Host.objects.Exists(o => o.GetComponent<Camera>() is Camera c && c.Sees(transform.position));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
        public bool flipX;
    }

    public class Sprite : Object
    {
        /// <summary>The host's: a blank placeholder.</summary>
        public Sprite(string name) { this.name = name; }
    }
}
