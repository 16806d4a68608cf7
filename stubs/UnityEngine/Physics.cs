/*
 * Plain stand-in for the Unity engine, which can't run here: 2D bodies, circle and box colliders
 * and ray casts. Engine.RunFrame moves the bodies and sends trigger exits.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 velocity;
        public float drag;
        public float mass = 1;

        /// <summary>The z angle of the transform, in degrees.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity = velocity + force / mass;
            }
            else
            {
                this.force = this.force + force;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        internal HashSet<Collider2D> inside = new HashSet<Collider2D>();

        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector3 point)
        {
            Vector3 centre = transform.position;
            return Mathf.Abs(point.x - centre.x) <= size.x / 2 && Mathf.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>The active circle colliders on the masked layers that the segment from origin
        /// along direction for distance touches, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 unit = direction / length;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Only circle colliders are tested in this stub, while Unity's RaycastAll checks every
            // kind of 2D collider.
            foreach (CircleCollider2D circle in Engine.components.OfType<CircleCollider2D>().Where(Engine.Live))
            {
                if ((layerMask & (1 << circle.gameObject.layer)) == 0) continue;
                Vector2 toCentre = (Vector2)circle.transform.position - origin;
                float along = Mathf.Clamp(toCentre.x * unit.x + toCentre.y * unit.y, 0f, distance);
                Vector2 nearest = origin + unit * along;
                if (Vector3.Distance(nearest, circle.transform.position) <= circle.radius)
                {
                    // distance is measured along the ray to the point nearest the circle's centre,
                    // not to the first point of contact as in Unity.
                    hits.Add(new RaycastHit2D { collider = circle, distance = along });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public struct LayerMask
    {
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "PLAYERS" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(_names, layerName);
        }
    }
}
