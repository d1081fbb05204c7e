// Stand-in for the Unity engine (not served by any registry, and it does not run outside the Unity player):
// objects, GameObjects, components and transforms, with Unity's names and meaning. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        public static void Destroy(Object obj)
        {
            Player.Destroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Player.Destroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Player.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Player.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Player.Objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<T>().FirstOrDefault(c => c);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            Player.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Player.AddComponent(this, typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Hierarchy().Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        /// <summary>This object and its descendants, depth first.</summary>
        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.Hierarchy())
                    yield return go;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { Player.SetEnabled(this, value); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Player.FindMethod(GetType(), methodName);
            return Player.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Player.StopCoroutine(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            Player.Invoke(this, methodName, time);
        }
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class Collider2D : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public enum Space
    {
        World,
        Self
    }

    /// <summary>
    /// Positions compose by translation only: a world position is the parent's plus the local one.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles { get; set; }

        /// <summary>
        /// Parent rotation and scale are ignored, unlike Unity, so positions under a rotated or
        /// scaled parent differ from Unity's.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                var wasActive = gameObject.activeInHierarchy;
                SetParentRaw(value);
                position = world;
                Player.HierarchyActivityChanged(gameObject, wasActive);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null)
                value.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Compares the names of direct children only; Unity also accepts a path of names split by
        /// slashes.
        /// </summary>
        public Transform FindChild(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }

        /// <summary>
        /// For a root this answers 0 and SetSiblingIndex does nothing; Unity orders roots among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent == null)
                return;
            var siblings = parent.children;
            siblings.Remove(this);
            siblings.Insert(System.Math.Max(0, System.Math.Min(index, siblings.Count)), this);
        }

        /// <summary>
        /// relativeTo is ignored and the angles simply add, each wrapped into [0, 360), e.g. 350 +
        /// 20 gives 10; Unity composes the rotations, which differs once more than one axis turns.
        /// </summary>
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var e = localEulerAngles + eulerAngles;
            localEulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        }

        private static float Wrap(float angle)
        {
            return (angle % 360 + 360) % 360;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }
}
