// Stand-in for the game engine's 2D physics (UnityEngine): plain gravity, axis-aligned boxes, contact
// messages and a raycast. No rotation, friction or side pushing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector2 velocity;
        public bool simulated = true;
        internal HashSet<Collider2D> contacts = new HashSet<Collider2D>();

        // Mass 1, over one 0.02 s step.
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * 0.02f, velocity.y + force.y * 0.02f);
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    // An axis-aligned box at the object's world position + offset.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        public Vector2 offset;
        internal float Left => transform.World.x + offset.x - size.x / 2;
        internal float Right => transform.World.x + offset.x + size.x / 2;
        internal float Bottom => transform.World.y + offset.y - size.y / 2;
        internal float Top => transform.World.y + offset.y + size.y / 2;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Touch = 0.01f;

        // A body that is not simulated takes no part, its box neither.
        static List<BoxCollider2D> Boxes() =>
            Host.objects.Where(o => o.activeInHierarchy && o.GetComponent<Rigidbody2D>()?.simulated != false)
                .Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();

        static bool Touching(BoxCollider2D a, BoxCollider2D b) =>
            b.gameObject.activeInHierarchy && a.Left < b.Right && a.Right > b.Left && a.Bottom <= b.Top + Touch && a.Top >= b.Bottom - Touch;

        internal static void Step(float dt)
        {
            var boxes = Boxes();
            foreach (var rb in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
            {
                var me = rb.GetComponent<BoxCollider2D>();
                if (!rb.gameObject.activeInHierarchy || !rb.simulated || me == null) { rb.contacts.Clear(); continue; }
                float bottom = me.Bottom;
                // Gravity is a fixed 9.81 downward times gravityScale, with no Physics2D.gravity
                // setting to change it as in Unity.
                rb.velocity.y -= 9.81f * rb.gravityScale * dt;
                rb.transform.Translate(rb.velocity * dt);
                // A body that comes down onto a solid box rests on its top.
                foreach (var b in boxes)
                {
                    if (b != me && !b.isTrigger && !me.isTrigger && rb.velocity.y <= 0 && me.Left < b.Right && me.Right > b.Left
                        && bottom >= b.Top - Touch && me.Bottom < b.Top)
                    {
                        rb.transform.localPosition.y += b.Top - me.Bottom;
                        rb.velocity.y = 0;
                    }
                }
                var now = new HashSet<Collider2D>(boxes.Where(b => b != me && Touching(me, b)));
                // Only Enter messages are sent, once per new contact, whereas Unity also sends
                // Stay and Exit messages, which never come here.
                foreach (BoxCollider2D b in now.Where(b => !rb.contacts.Contains(b)))
                {
                    b.GetComponent<Rigidbody2D>()?.contacts.Add(me);
                    bool trigger = me.isTrigger || b.isTrigger;
                    Send(rb.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { collider = b });
                    Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? me : new Collision2D { collider = me });
                }
                rb.contacts = now;
            }
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, message, arg);
        }

        // The nearest box the ray crosses, triggers too.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = direction.x / len, dy = direction.y / len;
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (var b in Boxes())
            {
                float near = 0f, far = distance;
                if (!Slab(origin.x, dx, b.Left, b.Right, ref near, ref far) || !Slab(origin.y, dy, b.Bottom, b.Top, ref near, ref far) || near >= best) continue;
                best = near;
                hit = new RaycastHit2D { collider = b, point = new Vector2(origin.x + dx * near, origin.y + dy * near) };
            }
            return hit;
        }

        static bool Slab(float start, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return start >= min && start <= max;
            float t1 = (min - start) / d, t2 = (max - start) / d;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }
}
