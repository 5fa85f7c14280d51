// Stand-in for the Unity engine (UnityEngine): not Unity. It holds the members that the game's scripts
// and the start call, and a headless player loop (Engine.Frame) with box triggers; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    /// <summary>Only the identity rotation is used: copies are placed with heading 0.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Object
    {
        public virtual string name { get; set; }

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>A deep copy of a template: its children and its components with their field values.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            // The rotation argument is ignored and copies always get heading 0, whereas Unity
            // applies the given rotation.
            copy.transform.yaw = 0;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>Destroys at the end of the frame t seconds of game time from now; the earliest deadline wins.</summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            // Removal happens at the end of Engine.Frame, once game time reaches the deadline. No
            // OnDestroy is called, whereas Unity calls it.
            float deadline = Time.time + t;
            if (!Engine.deadlines.TryGetValue(obj, out float old) || deadline < old)
            {
                Engine.deadlines[obj] = deadline;
            }
        }

        public static T[] FindObjectsOfType<T>() where T : class => Engine.Active().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool template, destroyed;

        /// <summary>A template (prefab) is kept out of the scene: no Awake, Update or triggers.</summary>
        public GameObject(string name, bool template = false)
        {
            this.name = name;
            this.template = template;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!template)
            {
                Engine.roots.Add(this);
            }
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null ? !template && !destroyed : transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeSelf).Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    /// <summary>Position and a heading about y only; children turn with their parent.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        internal float yaw;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        float heading => up == null ? yaw : up.heading + yaw;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) + v.z * Math.Sin(a)), v.y, (float)(v.z * Math.Cos(a) - v.x * Math.Sin(a)));
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + Turn(localPosition, up.heading);
            set => localPosition = up == null ? value : Turn(value - up.position, -up.heading);
        }

        public Vector3 eulerAngles => new Vector3(0, (heading % 360 + 360) % 360, 0);

        /// <summary>Setting it keeps the world position and heading.</summary>
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 world = position;
                float turned = heading;
                Attach(value);
                position = world;
                yaw = turned - (up == null ? 0 : up.heading);
            }
        }

        internal void Attach(Transform value)
        {
            if (up == null)
            {
                Engine.roots.Remove(gameObject);
            }
            else
            {
                up.children.Remove(this);
            }
            up = value;
            if (up == null)
            {
                Engine.roots.Add(gameObject);
            }
            else
            {
                up.children.Add(this);
            }
        }

        /// <summary>Moves in the object's own axes, turned by its heading.</summary>
        public void Translate(Vector3 v) => position = position + Turn(v, heading);

        /// <summary>
        /// Only the y component is used here, whereas Unity's Rotate turns about all three axes.
        /// </summary>
        public void Rotate(Vector3 v) => yaw = ((yaw + v.y) % 360 + 360) % 360;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        /// <summary>Runs the routine to its first yield now; the loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Collider : Component
    {
    }

    /// <summary>A trigger box of the given size, centred on its object and not turned with it.</summary>
    public class BoxCollider : Collider
    {
        /// <summary>
        /// This box ignores its object's rotation and has no scale, whereas a Unity BoxCollider
        /// follows both.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        /// <summary>
        /// The frame step is fixed at 1/32 s. In Unity, deltaTime varies with the frame rate.
        /// </summary>
        public static float deltaTime = 1f / 32;
        public static float time;
    }

    /// <summary>The player loop: the host builds the scene, then calls Frame once a frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> deadlines = new Dictionary<GameObject, float>();
        static readonly List<(IEnumerator routine, int frame, float until, bool endOfFrame)> routines = new List<(IEnumerator, int, float, bool)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static int frame;

        /// <summary>A new scene: the old objects, routines, pending destroys, input and quit request go.</summary>
        public static void Reset()
        {
            roots.Clear();
            deadlines.Clear();
            routines.Clear();
            touching.Clear();
            Input.touch = false;
            Input.pressed = null;
            Application.quitRequested = false;
        }

        internal static List<GameObject> Active()
        {
            List<GameObject> found = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (g.activeSelf)
                {
                    found.Add(g);
                    g.transform.children.ForEach(c => Walk(c.gameObject));
                }
            }
            roots.ToList().ForEach(Walk);
            return found;
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
            g.transform.children.ToList().ForEach(c => Wake(c.gameObject));
        }

        internal static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.yaw = original.transform.yaw;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awake = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject).transform.Attach(copy.transform);
            }
            return copy;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                object wait = routine.Current;
                routines.Add((routine, frame, Time.time + ((wait as WaitForSeconds)?.seconds ?? 0), wait is WaitForEndOfFrame));
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            var due = routines.Where(r => r.endOfFrame == endOfFrame && (endOfFrame || r.frame < frame && r.until <= Time.time)).ToList();
            routines.RemoveAll(due.Contains);
            due.ForEach(r => Resume(r.routine));
        }

        /// <summary>One frame: Start, Update, triggers, coroutines, end-of-frame coroutines, then destroys.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(behaviour, "Update");
            }

            // Every pair of active boxes is tested, with no Rigidbody or isTrigger needed. Unity
            // sends trigger events only when a trigger collider and a Rigidbody are involved, and
            // it does so in the physics step before Update, not after it. Here, OnTriggerEnter
            // fires once when a pair first overlaps and fires again only after the pair has
            // separated.
            List<BoxCollider> boxes = Active().SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Overlap(boxes[i], boxes[j]) && now.Add((boxes[i], boxes[j])) && !touching.Contains((boxes[i], boxes[j])))
                    {
                        Trigger(boxes[i].gameObject, boxes[j]);
                        Trigger(boxes[j].gameObject, boxes[i]);
                    }
                }
            }
            touching = now;

            RunRoutines(false);
            RunRoutines(true);
            // A destroyed object loses its parent link but keeps its components. Only its
            // template-style flag "destroyed" marks it.
            foreach (GameObject g in deadlines.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
            {
                deadlines.Remove(g);
                g.destroyed = true;
                if (g.transform.parent == null)
                {
                    roots.Remove(g);
                }
                else
                {
                    g.transform.parent.children.Remove(g.transform);
                }
            }
            Input.pressed = null;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 && Math.Abs(d.y) < (a.size.y + b.size.y) / 2 && Math.Abs(d.z) < (a.size.z + b.size.z) / 2;
        }

        static void Trigger(GameObject g, Collider other)
        {
            foreach (MonoBehaviour behaviour in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (g.activeInHierarchy)
                {
                    Call(behaviour, "OnTriggerEnter", other);
                }
            }
        }
    }
}
