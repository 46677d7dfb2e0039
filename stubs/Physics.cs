// Stand-in for the Unity engine's 2D physics: bodies, box colliders, contacts and overlap queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;

        public void AddForce(Vector2 force) => this.force += force;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract (Vector2 min, Vector2 max) Bounds();

        internal Rigidbody2D Body()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body)
                    return body;
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Bounds()
        {
            Vector2 centre = transform.position, scale = transform.WorldScale();
            var half = new Vector2(size.x * scale.x / 2, size.y * scale.y / 2);
            return (centre - half, centre + half);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        internal static Dictionary<(GameObject, GameObject), (Collider2D a, Collider2D b)> contacts = new();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Enabled().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Distance(point, c.Bounds()) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Enabled();
            var bodyOf = colliders.ToDictionary(c => c, c => c.Body());
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity += (new Vector2(0, -9.81f) * body.gravityScale + body.force) * dt;
                body.force = Vector2.zero;
                body.transform.position = (Vector2)body.transform.position + body.velocity * dt;
                foreach (var own in colliders.Where(c => !c.isTrigger && bodyOf[c] == body))
                    foreach (var other in colliders.Where(c => !c.isTrigger && bodyOf[c] != body))
                        PushOut(body, own, other);
            }

            var touching = new Dictionary<(GameObject, GameObject), (Collider2D a, Collider2D b)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (bodyOf[a] ?? bodyOf[b]) != null && bodyOf[a] != bodyOf[b]
                        && Touch(a.Bounds(), b.Bounds(), a.isTrigger || b.isTrigger ? 0 : 0.01f))
                        touching.TryAdd((a.gameObject, b.gameObject), (a, b));
                }
            var before = contacts;
            contacts = touching;
            foreach (var (key, (a, b)) in touching.Where(p => !before.ContainsKey(p.Key)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            foreach (var (key, (a, b)) in before.Where(p => !touching.ContainsKey(p.Key) && !p.Value.a.isTrigger && !p.Value.b.isTrigger))
            {
                Engine.Send(a.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionExit2D", new Collision2D { gameObject = a.gameObject });
            }
        }

        static List<Collider2D> Enabled() => Engine.objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Touch((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float within) =>
            a.min.x <= b.max.x + within && b.min.x <= a.max.x + within && a.min.y <= b.max.y + within && b.min.y <= a.max.y + within;

        static float Distance(Vector2 p, (Vector2 min, Vector2 max) box)
        {
            float dx = Math.Max(0, Math.Max(box.min.x - p.x, p.x - box.max.x));
            float dy = Math.Max(0, Math.Max(box.min.y - p.y, p.y - box.max.y));
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        // Moves the body out of the other collider along the shallower axis and stops it on that axis.
        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
        {
            var (a, b) = (own.Bounds(), other.Bounds());
            float left = a.max.x - b.min.x, right = b.max.x - a.min.x, down = a.max.y - b.min.y, up = b.max.y - a.min.y;
            float dx = Math.Min(left, right), dy = Math.Min(down, up);
            if (dx <= 0 || dy <= 0)
                return;
            var position = body.transform.position;
            if (dx < dy)
            {
                position.x += left < right ? -dx : dx;
                body.velocity.x = 0;
            }
            else
            {
                position.y += down < up ? -dy : dy;
                body.velocity.y = 0;
            }
            body.transform.position = position;
        }
    }
}
