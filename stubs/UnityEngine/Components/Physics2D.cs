// Stand-in for the Unity engine: Physics2D and RaycastHit2D. Queries over the active, enabled circle
// colliders by layer mask (triggers included, a ray starting inside a collider hits it at distance 0, as
// Unity's defaults do), and the once-a-frame step the player loop calls: bodies move, colliders that start
// to overlap get OnTriggerEnter2D (one of them a trigger) or OnCollisionEnter2D, unless their layers are a
// pair that does not collide (the game's layer collision matrix: ProjectSettings/Physics2DSettings.txt beside
// the running program, lines "layer, layer", '#' starts a comment), then queued particle collisions are
// delivered (see Host.QueueParticleCollision). Nothing runs while Time.deltaTime is 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Treats every collider as a circle about its object's position, so raycasts and overlap tests
    /// answer as Unity would for circle colliders only; a hit carries its collider, point and
    /// distance but not the normal or fraction that Unity's hit also has.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(PairComparer.Instance);
        static readonly List<(ParticleSystem ps, GameObject other, int events)> queuedParticleHits = new List<(ParticleSystem, GameObject, int)>();
        static readonly Dictionary<ParticleSystem, Dictionary<GameObject, int>> particleHits =
            new Dictionary<ParticleSystem, Dictionary<GameObject, int>>(ReferenceEqualityComparer.Instance);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = default(RaycastHit2D);
            foreach (var hit in Cast(origin, direction, distance, layerMask))
                if (!best || hit.distance < best.distance) best = hit;
            return best;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Cast(origin, direction, distance, layerMask).OrderBy(h => h.distance).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var found = new List<Collider2D>();
            foreach (var c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var d = c.worldCenter - point;
                float reach = radius + c.worldRadius;
                if (d.x * d.x + d.y * d.y <= reach * reach) found.Add(c);
            }
            return found.ToArray();
        }

        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            if (len == 0f || distance < 0f) return hits;
            var dir = direction / len;
            foreach (var c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var center = c.worldCenter;
                float r = c.worldRadius;
                var m = origin - center;
                float b = m.x * dir.x + m.y * dir.y;
                float k = m.x * m.x + m.y * m.y - r * r;
                float t;
                if (k <= 0f) t = 0f;
                else
                {
                    float disc = b * b - k;
                    if (b > 0f || disc < 0f) continue;
                    t = -b - (float)Math.Sqrt(disc);
                    if (t > distance) continue;
                }
                hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            return hits;
        }

        static int[] noContact;

        /// <summary>Whether the layers' pair is one that does not collide, as Unity's layer collision matrix says.</summary>
        static bool IgnoresLayers(int a, int b)
        {
            if (noContact == null)
            {
                var table = new int[32];
                foreach (var line in LayerMask.SettingsLines("Physics2DSettings.txt"))
                {
                    var pair = line.Split(',', StringSplitOptions.TrimEntries);
                    int x = LayerMask.NameToLayer(pair[0]), y = LayerMask.NameToLayer(pair[1]);
                    table[x] |= 1 << y;
                    table[y] |= 1 << x;
                }
                noContact = table;
            }
            return (noContact[a] & (1 << b)) != 0;
        }

        static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.isActiveCollider) list.Add(c);
            return list;
        }

        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0f) return;
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Simulate(deltaTime);
            FindNewContacts();
            DeliverParticleCollisions();
        }

        internal static void ResetState()
        {
            touching.Clear();
            queuedParticleHits.Clear();
            particleHits.Clear();
            AudioListener.ResetState();
        }

        /// <summary>
        /// Reports only the start of a contact: there are no Stay or Exit messages, a pair that
        /// stops overlapping is just left out of touching, and colliders with no Rigidbody2D on
        /// either side still meet, whereas in Unity at least one of the pair needs a body.
        /// </summary>
        static void FindNewContacts()
        {
            var cols = ActiveColliders();
            int count = cols.Count;
            var centers = new Vector2[count];
            var radii = new float[count];
            var bodies = new Rigidbody2D[count];
            for (int i = 0; i < count; i++)
            {
                centers[i] = cols[i].worldCenter;
                radii[i] = cols[i].worldRadius;
                bodies[i] = cols[i].attachedRigidbody;
            }
            var now = new HashSet<(Collider2D, Collider2D)>(PairComparer.Instance);
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    var a = cols[i]; var b = cols[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (IgnoresLayers(a.gameObject.layer, b.gameObject.layer)) continue;
                    var d = centers[i] - centers[j];
                    float reach = radii[i] + radii[j];
                    if (d.x * d.x + d.y * d.y > reach * reach) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            }
            touching = now;
            foreach (var (a, b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        static void Send(Collider2D self, string message, object arg)
        {
            var go = self.gameObject;
            Send(go, message, arg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) Send(rb.gameObject, message, arg);
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (go != null && go.activeInHierarchy) go.SendMessage(message, arg);
        }

        internal static void QueueParticleCollision(ParticleSystem ps, GameObject other, int events) =>
            queuedParticleHits.Add((ps, other, events));

        static void DeliverParticleCollisions()
        {
            particleHits.Clear();
            var order = new List<(ParticleSystem, GameObject)>();
            foreach (var (ps, other, events) in queuedParticleHits)
            {
                if (ps == null || other == null || events <= 0) continue;
                if ((ps.collision.collidesWith & (1 << other.layer)) == 0) continue;
                if (!particleHits.TryGetValue(ps, out var byObject))
                    particleHits[ps] = byObject = new Dictionary<GameObject, int>(ReferenceEqualityComparer.Instance);
                if (!byObject.ContainsKey(other)) order.Add((ps, other));
                byObject[other] = (byObject.TryGetValue(other, out int n) ? n : 0) + events;
            }
            queuedParticleHits.Clear();
            foreach (var (ps, other) in order)
            {
                if (ps == null || other == null || !ps.gameObject.activeInHierarchy || !other.activeInHierarchy) continue;
                Send(ps.gameObject, "OnParticleCollision", other);
                Send(other, "OnParticleCollision", ps.gameObject);
            }
        }

        internal static int ParticleCollisionCount(ParticleSystem ps, GameObject other) =>
            ps != null && other != null && particleHits.TryGetValue(ps, out var byObject) && byObject.TryGetValue(other, out int n) ? n : 0;

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public static readonly PairComparer Instance = new PairComparer();

            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) =>
                (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) ||
                (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));

            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
