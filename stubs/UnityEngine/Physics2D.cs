// Stand-in for Unity's 2D physics, written for this project, and plain: a collider's box is its
// transform's position and scale; a Dynamic body falls under gravity until it meets a non-trigger
// collider, and overlaps where one side is a trigger send the trigger messages to both.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type = RigidbodyType2D.Dynamic;
        internal float velocity;
        internal bool resting;

        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; resting = false; velocity = 0; }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    internal static class Physics2D
    {
        const float Gravity = 9.81f, Eps = 1e-3f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching.Clear();

        static Vector3 Half(Collider2D c) => new Vector3(Mathf.Abs(c.transform.localScale.x) / 2, Mathf.Abs(c.transform.localScale.y) / 2);

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position, ha = Half(a), hb = Half(b);
            return Mathf.Abs(d.x) < ha.x + hb.x - Eps && Mathf.Abs(d.y) < ha.y + hb.y - Eps;
        }

        internal static void Simulate(float dt)
        {
            var live = Player.SceneObjects.Where(g => g.activeInHierarchy).ToList();
            var colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c && c.enabled).ToList();
            // A landed body stays resting and does not fall again if its ground goes away, unlike
            // in Unity; it also moves only vertically.
            foreach (Rigidbody2D body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b && b.bodyType == RigidbodyType2D.Dynamic && !b.resting))
                Fall(body, body.GetComponent<Collider2D>(), colliders, dt);

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any pair with a trigger counts, even when neither object has a Rigidbody2D;
                    // Unity sends trigger messages only when at least one of them has one.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now)
                Both(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && a && b) Both(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static void Fall(Rigidbody2D body, Collider2D own, List<Collider2D> colliders, float dt)
        {
            body.velocity -= Gravity * dt;
            Vector3 p = body.transform.position;
            float dy = body.velocity * dt;
            Collider2D ground = null;
            float top = float.MinValue;
            if (own && !own.isTrigger)
            {
                Vector3 h = Half(own);
                float bottom = p.y - h.y;
                foreach (Collider2D c in colliders)
                {
                    if (c.isTrigger || c.gameObject == own.gameObject) continue;
                    Vector3 cp = c.transform.position, ch = Half(c);
                    float cTop = cp.y + ch.y;
                    if (Mathf.Abs(cp.x - p.x) < h.x + ch.x - Eps && cTop <= bottom + Eps && cTop > bottom + dy && cTop > top)
                    {
                        ground = c;
                        top = cTop;
                    }
                }
                if (ground)
                {
                    body.transform.position = new Vector3(p.x, top + h.y, p.z);
                    body.velocity = 0;
                    body.resting = true;
                    // OnCollisionEnter2D is sent once, on landing; no OnCollisionStay2D or
                    // OnCollisionExit2D follows, as they would in Unity.
                    own.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ground });
                    ground.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = own });
                    return;
                }
            }
            body.transform.position = new Vector3(p.x, p.y + dy, p.z);
        }

        static void Both(Collider2D a, Collider2D b, string message)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }
    }
}
