// Stand-in for the Unity engine: the player loop that a host (the example, the tests) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the scene and runs it: Awake for the built scene, then frames of fixed length (physics
    /// and triggers, Start, Update, Invoke, coroutines, LateUpdate, destruction at the end).
    /// </summary>
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public float until;
            public int frame;
        }

        internal class Delayed
        {
            public MonoBehaviour owner;
            public string name;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Delayed> invokes = new List<Delayed>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool playing, quitRequested;
        static bool quitSent;

        public const float FrameTime = 1f / 60;

        /// <summary>Exceptions that scripts threw; as in Unity, each is logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Destroys the scene; clears the clock, the input, the prefs and the errors; seeds Random.</summary>
        public static void Reset(int seed)
        {
            // The old scene is unloaded: its objects are destroyed, so they compare equal to null.
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            Errors.Clear();
            playing = quitRequested = quitSent = false;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.held = Input.wasHeld = Input.escape = false;
            PlayerPrefs.DeleteAll();
            Random.InitState(seed);
        }

        /// <summary>Takes an object and its children out of play, to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
            return go;
        }

        /// <summary>Starts play: Awake for every scene object, as when Unity loads a scene.</summary>
        public static void Begin()
        {
            playing = true;
            // Awake goes to every script here, including those on inactive objects, whereas Unity
            // waits to wake a script until its object is first active.
            foreach (MonoBehaviour script in Scripts())
            {
                Send(script, "Awake");
            }
        }

        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Sets mouse button 0 and its position in world units for the next frame.</summary>
        public static void SetMouse(bool held, Vector2 world)
        {
            Input.held = held;
            Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        }

        /// <summary>Presses Escape for the next frame.</summary>
        public static void PressEscape()
        {
            Input.escape = true;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool pause)
        {
            Broadcast("OnApplicationPause", pause);
        }

        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.gameObject.activeInHierarchy))
            {
                Send(script, message, args);
            }
        }

        /// <summary>Runs frames for the given scaled seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            do
            {
                Step();
                seconds -= FrameTime;
            }
            while (seconds > FrameTime / 2);
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && script.gameObject.activeInHierarchy && !script.destroyed)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // Physics advances exactly once per frame by the scaled frame time, whereas Unity
            // steps it in fixed intervals that may run zero, one or several times in a frame.
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.Step(Time.deltaTime);
            }
            Triggers();

            // No FixedUpdate is ever sent in this stub, while Unity sends it to scripts before
            // each physics step.
            Call("Update");

            foreach (Delayed call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.owner)
                {
                    Send(call.owner, call.name);
                }
            }

            foreach (Routine routine in coroutines.ToList())
            {
                if (coroutines.Contains(routine) && Time.frameCount > routine.frame && Time.time >= routine.until)
                {
                    Resume(routine);
                }
            }

            Call("LateUpdate");
            Flush();

            Input.wasHeld = Input.held;
            Input.escape = false;
            if (quitRequested && !quitSent)
            {
                quitSent = true;
                Broadcast("OnApplicationQuit");
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.started && script.gameObject.activeInHierarchy && !script.destroyed)
                {
                    Send(script, message);
                }
            }
        }

        /// <summary>Trigger enter and stay for overlapping pairs where one is a trigger and one has a body.</summary>
        static void Triggers()
        {
            List<Collider2D> colliders = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.body, bodyB = b.body;
                    if ((a.isTrigger || b.isTrigger) && (bodyA != null || bodyB != null) && bodyA != bodyB && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                        Notify(a, bodyA, b, message);
                        Notify(b, bodyB, a, message);
                    }
                }
            }
            // Pairs that stop overlapping just drop out of the contact set, so this stub never
            // sends OnTriggerExit2D, which Unity sends when a pair separates.
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Notify(Collider2D self, Rigidbody2D body, Collider2D other, string message)
        {
            IEnumerable<GameObject> targets = new[] { self.gameObject, body == null ? self.gameObject : body.gameObject }.Distinct();
            foreach (MonoBehaviour script in targets.SelectMany(t => t.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!script.destroyed && script.gameObject.activeInHierarchy && !other.destroyed)
                {
                    Send(script, message, other);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because '" + owner.name + "' is inactive");
                return;
            }
            Routine routine = new Routine { owner = owner, name = name, steps = steps };
            coroutines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more)
            {
                coroutines.Remove(routine);
                return;
            }
            // Only WaitForSeconds makes a coroutine wait here; any other yielded value,
            // WaitForEndOfFrame included, resumes it in the next frame after Update, whereas Unity
            // resumes a WaitForEndOfFrame at the end of the same frame.
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.frame = Time.frameCount;
            routine.until = Time.time + (wait == null ? 0 : wait.seconds);
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message on a script, private methods included; a script without it is skipped.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine("exception: " + e);
        }

        static void Flush()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            // No OnDisable or OnDestroy is sent to a destroyed component or to the scripts of a
            // destroyed object, unlike Unity, which sends both.
            foreach (Object o in queue)
            {
                GameObject go = o as GameObject;
                if (go != null)
                {
                    Kill(go);
                }
                else if (o)
                {
                    Component c = (Component)o;
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                Kill(child.gameObject);
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.SetParentKeepingLocal(null);
            objects.Remove(go);
            coroutines.RemoveAll(r => r.owner.gameObject == go);
        }

        /// <summary>
        /// Copies an object with its children and components; a reference into the copied tree
        /// points at the copy. Awake runs on the copy's scripts at once.
        /// </summary>
        internal static GameObject Clone(GameObject original, string name)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = name;
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                // Every instance field is copied, private and non-serialized ones too, whereas
                // Unity's Instantiate copies only serialized fields and leaves the rest at their
                // initial values.
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
                    }
                }
            }
            foreach (MonoBehaviour script in map.Values.OfType<MonoBehaviour>().ToList())
            {
                // Awake runs on every copied script, even under an inactive object, whereas Unity
                // defers it until that object becomes active.
                Send(script, "Awake");
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.SetParentKeepingLocal(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localAngle = original.transform.localAngle;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)Activator.CreateInstance(c.GetType());
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            // Values other than engine objects and arrays, lists included, are shared by reference
            // between original and copy, whereas Unity gives the copy its own serialized lists and
            // serializable class instances.
            return value;
        }

        /// <summary>Each visible sprite: active, enabled, with a sprite and some alpha.</summary>
        public static IEnumerable<SpriteRenderer> Visible()
        {
            return Live<SpriteRenderer>().Where(r => r.enabled && r.sprite != null && r.color.a > 0.01f);
        }
    }
}
