// Stand-in for Unity's object model (Unity is not on these machines): objects, components,
// messages found by name, coroutines and the frame loop, with only what the game's files call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Every object of every scene and every prefab, in creation (and sibling) order.
        /// </summary>
        internal static List<GameObject> all = new List<GameObject>();

        /// <summary>
        /// Set while a scene is being built: Awake and OnEnable wait until it is whole.
        /// </summary>
        internal static bool loading;

        internal virtual bool Dead
        {
            get { return false; }
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = (object)a != null && !a.Dead;
            bool aliveB = (object)b != null && !b.Dead;
            return aliveA || aliveB ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Here the object and everything under it go at once and no OnDisable or OnDestroy is
        /// sent, and a component argument fails the cast to GameObject. Unity waits until the end
        /// of the frame before destroying, calls OnDestroy, and when given a component destroys
        /// only that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            foreach (GameObject g in ((GameObject)obj).Tree())
            {
                g.destroyed = true;
                all.Remove(g);
            }
        }

        /// <summary>
        /// Copies an object with its children and their components; references to parts of the
        /// original point at their copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            foreach (GameObject g in root.Tree())
            {
                var copy = (GameObject)g.MemberwiseClone();
                map[g] = copy;
                copy.components = g.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
                all.Add(copy);
            }
            foreach (Object copy in map.Values)
            {
                for (System.Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value;
                        if (field.GetValue(copy) is Object reference && map.TryGetValue(reference, out value))
                        {
                            field.SetValue(copy, value);
                        }
                    }
                }
            }
            var rootCopy = (GameObject)map[root];
            rootCopy.prefab = false;
            rootCopy.transform.parent = parent;
            rootCopy.Wake();
            return (T)map[original];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;

        /// <summary>
        /// Set by the host on an object that it keeps out of the scene, to copy from.
        /// </summary>
        public bool prefab;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name = "GameObject", params System.Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (System.Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        internal override bool Dead
        {
            get { return destroyed; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Component AddComponent(System.Type type)
        {
            var component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Wake();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            if (!value)
            {
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled && MonoBehaviour.awake.Contains(b)).ToList())
                {
                    behaviour.Send("OnDisable");
                }
            }
            active = value;
            if (value)
            {
                Wake();
            }
        }

        /// <summary>
        /// A tag that was never defined just gives an empty array in this stub, unlike Unity, which
        /// throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        /// <summary>
        /// This object and all below it, in sibling order.
        /// </summary>
        internal List<GameObject> Tree()
        {
            return all.Where(g => g.IsUnder(this)).ToList();
        }

        bool IsUnder(GameObject root)
        {
            return this == root || (transform.parent != null && transform.parent.gameObject.IsUnder(root));
        }

        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        internal void Wake()
        {
            foreach (MonoBehaviour behaviour in Behaviours().ToList())
            {
                behaviour.Wake();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool Dead
        {
            get { return gameObject.Dead; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        /// <summary>
        /// This is a plain field here, not worked out from the parent chain as Unity's world
        /// position is, so moving a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void SetAsLastSibling()
        {
            List<GameObject> tree = gameObject.Tree();
            all.RemoveAll(tree.Contains);
            all.AddRange(tree);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        bool Live
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        internal void Send(string message)
        {
            MethodInfo method;
            string key = GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out method))
            {
                method = messages[key] = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            }
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Awake once, when the object is first active out of a scene being built, then OnEnable.
        /// </summary>
        internal void Wake()
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (awake.Add(this))
            {
                Send("Awake");
            }
            if (enabled)
            {
                Send("OnEnable");
            }
        }

        /// <summary>
        /// This returns nothing here, while Unity's StartCoroutine returns a Coroutine that can be
        /// stopped or yielded on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Advance(new Routine { owner = this, body = routine });
        }

        static void Advance(Routine routine)
        {
            routines.Remove(routine);
            if (routine.body.MoveNext())
            {
                routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
                routines.Add(routine);
            }
        }

        /// <summary>
        /// One frame: Start where it has not run, Update, the coroutines, then LateUpdate.
        /// </summary>
        internal static void Frame()
        {
            List<MonoBehaviour> live = FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => b.Live && started.Add(b)).ToList())
            {
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in live.Where(b => b.Live))
            {
                behaviour.Send("Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if ((routine.wait -= Time.deltaTime) <= 0)
                {
                    Advance(routine);
                }
            }
            foreach (MonoBehaviour behaviour in live.Where(b => b.Live))
            {
                behaviour.Send("LateUpdate");
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float unscaledDeltaTime;

        /// <summary>
        /// For the host: advances the clocks by one frame of the given length and runs it.
        /// </summary>
        public static void Step(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            MonoBehaviour.Frame();
        }
    }
}
