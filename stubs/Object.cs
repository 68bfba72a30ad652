// Stand-in for the Unity engine, not the engine: objects, components and the scene hierarchy,
// with only the members that src/, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // A destroyed object, like every object of an unloaded scene, compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // Components are shallow copies, so a clone's references into the original
                // hierarchy are kept, unlike Unity, which points them at the copies; Awake also
                // waits for the next frame instead of running during Instantiate.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Transform child in original.transform.children.ToList())
                Instantiate(child.gameObject, copy.transform);
            copy.transform.SetParent(parent);
            return copy;
        }

        /// <summary>
        /// Destroys at once and sends no OnDestroy, unlike Unity, which finishes the current
        /// frame's updates first and then calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.Detach();
                foreach (GameObject part in gameObject.Tree(true).ToList())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Active().SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(MonoBehaviour owner, System.Collections.IEnumerator routine)> coroutines = new List<(MonoBehaviour, System.Collections.IEnumerator)>();
        internal bool awoken, started;

        internal bool Live => this && isActiveAndEnabled;

        // Calls the named message method, public or private, if this script has one.
        internal void Send(string method, object argument = null)
        {
            if (!messages.TryGetValue((GetType(), method), out MethodInfo info))
                messages[(GetType(), method)] = info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && this)
                info.Invoke(this, info.GetParameters().Length == 0 ? null : new[] { argument });
        }

        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        // Runs to the first yield at once; the rest runs a step each frame.
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Whatever is yielded is ignored and the next step runs a frame later, so a yielded
            // wait object delays only one frame, unlike Unity.
            if (routine.MoveNext())
                coroutines.Add((this, routine));
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            roots.Add(this);
        }

        /// <summary>
        /// No Awake here, unlike Unity, which runs Awake on an active object's new script during
        /// AddComponent.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public void SetActive(bool value) => activeSelf = value;

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }

        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Active().FirstOrDefault(g => g.tag == tag);

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeSelf)
                return Enumerable.Empty<GameObject>();
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree(includeInactive)));
        }

        internal static IEnumerable<GameObject> Active() => roots.ToList().SelectMany(r => r.Tree(false));
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        // Keeps the local position.
        public void SetParent(Transform newParent)
        {
            // Unlike Unity's SetParent(parent), which keeps the world position, the world position
            // here moves with the new parent.
            Detach();
            parent = newParent;
            if (newParent is null)
                GameObject.roots.Add(gameObject);
            else
                newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (parent is null)
                GameObject.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = null;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// Only sizeDelta counts; Unity also applies anchors and pivot, and its rect starts at
        /// minus the pivot times the size.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }
}
