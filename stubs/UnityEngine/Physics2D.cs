// Stand-in for the Unity engine (it can't be had here): 2D physics with boxes aligned to the axes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public Vector2 offset, size;
        public bool isTrigger;
        /// <summary>
        /// The box is only the offset and size moved to the position: the transform's scale and
        /// rotation don't change it, unlike Unity, where a box collider scales and turns with its
        /// transform.
        /// </summary>
        public Bounds bounds => new Bounds((Vector2)transform.position + offset, size);
        internal Rigidbody2D body => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Its box is its size.</summary>
    public class CapsuleCollider2D : Collider2D { }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float mass = 1, gravityScale = 1;
        public float linearVelocityX { get => linearVelocity.x; set => linearVelocity.x = value; }
        public float linearVelocityY { get => linearVelocity.y; set => linearVelocity.y = value; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;

        public void AddForceY(float force, ForceMode2D mode) => AddForce(new Vector2(0, force), mode);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The first active collider whose box overlaps, triggers included. A layerMask bit is a GameObject.layer.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1) =>
            OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            // The angle is ignored and the box stays aligned to the axes, unlike Unity, which
            // rotates the box by it.
            var box = new Bounds(point, size);
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(box, c.bounds, 0)).ToArray();
        }

        /// <summary>An ignored pair neither collides nor sends messages.</summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        internal static void Clear()
        {
            ignored.Clear();
            triggers.Clear();
            contacts.Clear();
        }

        /// <summary>Gravity and velocity move each body, which is then pushed out of the static colliders it overlaps.
        /// Then the trigger and collision messages.</summary>
        internal static void Step()
        {
            var all = Object.FindObjectsOfType<Collider2D>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                rb.linearVelocity += new Vector2(0, -9.81f) * rb.gravityScale * Time.deltaTime;
                rb.transform.position += (Vector3)(rb.linearVelocity * Time.deltaTime);
                foreach (var own in all.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                    foreach (var wall in all.Where(c => !c.isTrigger && c.body is null && !ignored.Contains((own, c))))
                        PushOut(rb, own.bounds, wall.bounds);
            }

            var nowTriggers = new HashSet<(Collider2D, Collider2D)>();
            var nowContacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    var pair = (all[i], all[j]);
                    if (all[i].gameObject == all[j].gameObject || ignored.Contains(pair) || (all[i].body is null && all[j].body is null)) continue;
                    if (all[i].isTrigger || all[j].isTrigger)
                    {
                        if (Overlap(all[i].bounds, all[j].bounds, 0)) nowTriggers.Add(pair);
                    }
                    else if (Overlap(all[i].bounds, all[j].bounds, 0.01f)) nowContacts.Add(pair);
                }

            foreach (var (a, b) in nowTriggers)
            {
                var message = triggers.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Host.Send(a.gameObject, message, b);
                Host.Send(b.gameObject, message, a);
            }
            foreach (var (a, b) in triggers.Where(p => !nowTriggers.Contains(p)))
            {
                if (!a.destroyed) Host.Send(a.gameObject, "OnTriggerExit2D", b);
                if (!b.destroyed) Host.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            // Only OnCollisionEnter2D is sent here: contacts that last or end send nothing, unlike
            // Unity, which also sends OnCollisionStay2D and OnCollisionExit2D.
            foreach (var (a, b) in nowContacts.Where(p => !contacts.Contains(p)))
            {
                Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            triggers = nowTriggers;
            contacts = nowContacts;
        }

        /// <summary>Along the axis of least overlap; that component of the velocity becomes 0.</summary>
        static void PushOut(Rigidbody2D rb, Bounds body, Bounds wall)
        {
            float dx = System.Math.Min(body.max.x, wall.max.x) - System.Math.Max(body.min.x, wall.min.x);
            float dy = System.Math.Min(body.max.y, wall.max.y) - System.Math.Max(body.min.y, wall.min.y);
            if (dx <= 0 || dy <= 0) return;
            var p = rb.transform.position;
            if (dx < dy)
            {
                p.x += body.center.x < wall.center.x ? -dx : dx;
                rb.linearVelocityX = 0;
            }
            else
            {
                p.y += body.center.y < wall.center.y ? -dy : dy;
                rb.linearVelocityY = 0;
            }
            rb.transform.position = p;
        }
    }
}
