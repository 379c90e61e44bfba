// Stand-in for the Unity engine's own loop, which the engine does not show: the example and the tests
// clear the scene and run frames through it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static bool quit;
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>An empty scene, time at 0 and the device at rest.</summary>
        public static void Clear()
        {
            scene.Clear();
            destroying.Clear();
            contacts.Clear();
            Time.time = Time.deltaTime = 0f;
            Input.acceleration = Input.mousePosition = new Vector3();
            Input.fire1 = quit = false;
        }

        /// <summary>Start where it has not run, the physics step and its messages, Update, then destroyed objects leave.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            // Physics steps once per frame, using the frame's own length, whereas Unity steps
            // physics at a fixed interval apart from the frame rate.
            Step(deltaTime);
            // Update reaches every behaviour whatever its enabled flag, whereas Unity skips
            // disabled behaviours.
            foreach (var behaviour in behaviours)
            {
                Send(behaviour, "Update", null);
            }
            scene.RemoveAll(destroying.Contains);
            destroying.Clear();
            Input.fire1 = false;
        }

        private static void Send(MonoBehaviour behaviour, string message, object argument)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                System.Console.Error.WriteLine(e.InnerException);
            }
        }

        private static void Send(GameObject target, string message, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        private static void Step(float deltaTime)
        {
            foreach (var body in scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.velocity += new Vector2(0f, -9.81f * body.gravityScale * deltaTime);
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            var colliders = scene.Select(o => (o.GetComponent<Collider2D>(), o.GetComponent<Rigidbody2D>())).Where(c => c.Item1 != null).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, bodyA) = colliders[i];
                    var (b, bodyB) = colliders[j];
                    if ((bodyA != null || bodyB != null) && a.IsTouching(b))
                    {
                        touching.Add((a, b));
                        if (!a.isTrigger && !b.isTrigger)
                        {
                            PushApart(a, bodyA, b, bodyB);
                        }
                    }
                }
            }
            // Only OnCollisionEnter2D and OnTriggerExit2D are sent. Unity also sends
            // OnTriggerEnter2D, OnTriggerStay2D, OnCollisionStay2D and OnCollisionExit2D.
            foreach (var (a, b) in touching.Where(p => !contacts.Contains(p) && !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            foreach (var (a, b) in contacts.Where(p => !touching.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)
                && scene.Contains(p.Item1.gameObject) && scene.Contains(p.Item2.gameObject)))
            {
                Send(a.gameObject, "OnTriggerExit2D", b);
                Send(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = touching;
        }

        /// <summary>Along the shorter overlap, shared by mass; a collider with no body stays put.</summary>
        private static void PushApart(Collider2D a, Rigidbody2D bodyA, Collider2D b, Rigidbody2D bodyB)
        {
            Vector2 apart = a.transform.position - b.transform.position, reach = a.Extent() + b.Extent();
            Vector2 overlap = new Vector2(reach.x - Mathf.Abs(apart.x), reach.y - Mathf.Abs(apart.y));
            if (overlap.x <= 0f || overlap.y <= 0f)
            {
                return;
            }
            bool alongX = overlap.x <= overlap.y;
            Vector2 push = alongX ? new Vector2(apart.x < 0f ? -overlap.x : overlap.x, 0f) : new Vector2(0f, apart.y < 0f ? -overlap.y : overlap.y);
            float shareA = bodyA == null ? 0f : bodyB == null ? 1f : bodyB.mass / (bodyA.mass + bodyB.mass);
            Move(bodyA, push * shareA, alongX);
            Move(bodyB, push * (shareA - 1f), alongX);
        }

        /// <summary>A body that is moved loses its velocity along that axis.</summary>
        private static void Move(Rigidbody2D body, Vector2 by, bool alongX)
        {
            if (body != null)
            {
                body.transform.position += (Vector3)by;
                body.velocity = alongX ? new Vector2(0f, body.velocity.y) : new Vector2(body.velocity.x, 0f);
            }
        }
    }
}
