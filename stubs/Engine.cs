// Stand-in for the Unity engine: the host side, through which a start or a test plays the
// engine's part (frames, held keys, scene builders, prefabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int due;
        }

        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, int due)> dying = new List<(GameObject, int)>();
        internal static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string loading;

        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        // The keys held in the last frame; a key in keys and not here went down this frame.
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static int frame;
        public static string scene;

        public static void Reset()
        {
            objects.Clear();
            dying.Clear();
            routines.Clear();
            contacts.Clear();
            builders.Clear();
            keys.Clear();
            held.Clear();
            loading = scene = null;
            frame = 0;
        }

        public static void Scene(string name, Action build) => builders[name] = build;
        internal static void Load(string name) => loading = name;

        // Takes the object and its children out of the scene, to serve as an asset for Instantiate.
        public static GameObject Prefab(GameObject obj)
        {
            objects.RemoveAll(o => Below(o.transform, obj.transform));
            return obj;
        }

        public static void Frame()
        {
            var live = Active<MonoBehaviour>();
            Wake(live);
            foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live) Call(b, "FixedUpdate");
            // Moves each active body only by velocity times the fixed frame time. Unlike Unity,
            // there is no gravity and no solid collision, so a body with zero velocity stays where
            // it is.
            foreach (var r in Active<Rigidbody2D>()) r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
            Triggers();
            foreach (var b in live) Call(b, "Update");
            foreach (var r in routines.ToList())
                if (r.owner.Dead) routines.Remove(r);
                else if (frame >= r.due) Step(r);
            foreach (var d in dying.Where(d => frame >= d.due).ToList())
            {
                dying.Remove(d);
                Kill(d.obj);
            }
            if (loading != null)
            {
                foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(o);
                scene = loading;
                loading = null;
                builders[scene]();
                Wake(Active<MonoBehaviour>());
            }
            held = new HashSet<KeyCode>(keys);
            frame++;
        }

        // As in the engine, a scene's behaviours are woken as it loads.
        static void Wake(List<MonoBehaviour> live)
        {
            foreach (var b in live.Where(b => !b.awoke)) { b.awoke = true; Call(b, "Awake"); }
        }

        internal static List<T> Active<T>() where T : Component =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        // Colliders overlap when their boxes do: world position plus or minus size/2.
        static void Triggers()
        {
            var cols = Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    // Overlap is tested on axis-aligned boxes of size alone, so a
                    // CapsuleCollider2D acts as a box and offset, scale and rotation are ignored.
                    // Unlike Unity, the pair gets trigger messages even when neither side has a
                    // Rigidbody2D.
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger)
                        && Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2)
                        now.Add((a, b));
                }
            foreach (var (a, b) in contacts.Where(c => !now.Contains(c)))
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in now)
            {
                if (!contacts.Contains((a, b)))
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                Send(a, "OnTriggerStay2D", b);
                Send(b, "OnTriggerStay2D", a);
            }
            contacts = now;
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to.gameObject.activeInHierarchy)
                foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.started).ToList()) Call(b, message, other);
        }

        // Messages are found by name, private or public; an exception goes to the console.
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (!b.gameObject.activeInHierarchy) return;
            var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        // Runs a coroutine up to its next yield.
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            r.due = frame + (r.body.Current is WaitForSeconds w ? Math.Max(1, Frames(w.seconds)) : 1);
            routines.Add(r);
        }

        // The number of frames until Time.time has grown by the given seconds.
        internal static int Frames(float seconds) => (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);

        static bool Below(Transform t, Transform root) => !ReferenceEquals(t, null) && (ReferenceEquals(t, root) || Below(t.parent, root));

        static void Kill(GameObject obj)
        {
            foreach (var o in objects.Where(o => Below(o.transform, obj.transform)).ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            obj.transform.parent?.children.Remove(obj.transform);
        }
    }
}
