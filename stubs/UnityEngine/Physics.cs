// Stand-in for the Unity engine, which is not rebuilt here: plain 2D physics (bodies, axis-aligned boxes and
// circles, contact and trigger messages), the animator and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// angularVelocity is kept but never turns the object, because Step moves positions only,
        /// where Unity rotates a body by it.
        /// </summary>
        public float mass = 1, gravityScale = 1, angularVelocity;
        public bool isKinematic;
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Engine.FixedStep);

        // A body leaves the simulation when its object is turned off, so a pooled object comes back at rest.
        void OnDisable()
        {
            velocity = Vector2.zero;
            angularVelocity = 0;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float bounciness;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal abstract Vector2 half { get; }
        internal bool live => enabled && gameObject.activeInHierarchy;

        public ColliderDistance2D Distance(Collider2D other)
        {
            Vector2 d = other.transform.position - transform.position, h = half + other.half;
            return new ColliderDistance2D { distance = Math.Max(Math.Abs(d.x) - h.x, Math.Abs(d.y) - h.y) };
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 d = point - (Vector2)transform.position;
            return Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Ignores the object's rotation, so the box always stays axis-aligned, where Unity's box
        /// turns with its object.
        /// </summary>
        internal override Vector2 half => new Vector2(size.x * Math.Abs(transform.lossyScale.x), size.y * Math.Abs(transform.lossyScale.y)) / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>
        /// The circle collides as the square around it, sized by the larger scale axis, where Unity
        /// tests the round shape.
        /// </summary>
        internal override Vector2 half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    public struct ColliderDistance2D
    {
        public float distance;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Skin = 0.005f;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int a, int b) => ignored.Add((Math.Min(a, b), Math.Max(a, b)));

        static bool Dynamic(Rigidbody2D body) => body != null && !body.isKinematic;

        internal static void Step()
        {
            foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!b.isKinematic) b.velocity += gravity * b.gravityScale * Engine.FixedStep;
                b.position += b.velocity * Engine.FixedStep;
            }
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            Rigidbody2D[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int k = i + 1; k < all.Length; k++)
                {
                    Collider2D a = all[i], b = all[k];
                    Rigidbody2D ra = bodies[i], rb = bodies[k];
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    if (ra == rb || !(Dynamic(ra) || Dynamic(rb)) || ignored.Contains((Math.Min(la, lb), Math.Max(la, lb)))
                        || !a.live || !b.live || a.Distance(b).distance > 0) continue;
                    now.Add((a, b));
                    bool solid = !a.isTrigger && !b.isTrigger;
                    if (solid) PushOut(Dynamic(ra) ? a : b, Dynamic(ra) ? b : a);
                    // Only enter messages are sent, once per new contact, where Unity also sends
                    // stay and exit messages.
                    if (touching.Contains((a, b))) continue;
                    if (solid)
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                }
            touching = now;
        }

        // Moves the dynamic body out along the axis of least overlap, leaving it just touching, and stops its
        // velocity on that axis or turns it back by the bounciness.
        static void PushOut(Collider2D moved, Collider2D other)
        {
            Rigidbody2D body = moved.attachedRigidbody;
            Vector2 d = other.transform.position - moved.transform.position, h = moved.half + other.half;
            Vector2 p = body.position, v = body.velocity;
            float bounce = -Math.Max(moved.bounciness, other.bounciness);
            if (h.x - Math.Abs(d.x) < h.y - Math.Abs(d.y))
            {
                p.x -= Math.Sign(d.x) * (h.x - Math.Abs(d.x) - Skin);
                if (v.x * d.x > 0) v.x *= bounce;
            }
            else
            {
                p.y -= Math.Sign(d.y) * (h.y - Math.Abs(d.y) - Skin);
                if (v.y * d.y > 0) v.y *= bounce;
            }
            body.position = p;
            body.velocity = v;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public string entry = "Idle";
        // A bool parameter that is set leads to the state named beside it.
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => name == state;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, bool> parameters;
        string state;

        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;
        /// <summary>
        /// The layer argument is ignored and Step switches state at once, where Unity keeps a state
        /// per layer and can blend transitions over time.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state ?? runtimeAnimatorController?.entry };

        // Each frame, after Update, the state follows the controller's transitions.
        internal void Step()
        {
            if (runtimeAnimatorController == null || parameters == null) return;
            foreach (var t in runtimeAnimatorController.transitions)
                if (parameters.TryGetValue(t.Key, out bool on) && on) state = t.Value;
        }

        void OnDisable()
        {
            parameters = null;
            state = null;
        }
    }

    public enum ParticleSystemTriggerEventType { Enter }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get => system.max; set => system.max = value; }
        }

        public struct TriggerModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.triggerOn; set => system.triggerOn = value; }
            public void SetCollider(int index, Component collider) => system.triggerCollider = (Collider2D)collider;
        }

        /// <summary>
        /// Every particle gets a life of 3 seconds and a speed factor of 1 here, where Unity's
        /// defaults are 5 and 5 and can be set per system.
        /// </summary>
        const float Lifetime = 3, Speed = 1;
        /// <summary>
        /// Ten particles by default, where Unity's main module defaults to 1000.
        /// </summary>
        int max = 10;
        bool triggerOn;
        Collider2D triggerCollider;
        List<Particle> particles = new List<Particle>(), entered = new List<Particle>();

        public MainModule main => new MainModule { system = this };
        public TriggerModule trigger => new TriggerModule { system = this };

        // Plays when its object is turned on: emits all its particles around it.
        void OnEnable()
        {
            particles = Enumerable.Range(0, max).Select(i =>
            {
                var d = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                return new Particle { position = transform.position + d * 0.5f, velocity = d * Speed, remainingLifetime = Lifetime };
            }).ToList();
        }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(particles.Count, into.Length);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int count) => particles = from.Take(count).ToList();
        public bool IsAlive() => particles.Count > 0;

        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> into)
        {
            into.Clear();
            into.AddRange(entered);
            return into.Count;
        }

        // Ages and moves the particles; those that come inside the trigger's collider are collected and reported.
        internal void Step(float dt)
        {
            particles = particles.Select(p =>
            {
                p.remainingLifetime -= dt;
                p.position += p.velocity * dt;
                return p;
            }).Where(p => p.remainingLifetime > 0).ToList();
            if (!triggerOn || !triggerCollider) return;
            entered = particles.Where(p => triggerCollider.Contains(p.position)).ToList();
            if (entered.Count == 0) return;
            // Particles inside the collider are removed here, where Unity keeps them alive unless
            // the script changes them.
            particles.RemoveAll(p => triggerCollider.Contains(p.position));
            gameObject.SendMessage("OnParticleTrigger");
        }
    }
}
