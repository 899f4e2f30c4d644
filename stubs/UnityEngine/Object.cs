// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components,
// transforms and scripts, with only the members that the game's scripts call, done plainly.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, an object that its scene has ended compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: a component passed in fails the cast, whereas
            // Unity copies the component's object and returns the copied component.
            return (T)(Object)Engine.Copy((GameObject)(Object)original, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Copy((GameObject)(Object)original, go =>
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, asset;
        internal readonly List<Component> components = new List<Component>();
        Transform tra;
        // As in Unity, an object that its scene has ended can't be reached.
        public Transform transform
        {
            get { return destroyed ? throw new NullReferenceException(name + " has been destroyed") : tra; }
            private set { tra = value; }
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }
        public bool activeInHierarchy
        {
            get { return active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (active == value) return;
            // Activating only wakes scripts not yet awoken and deactivating only stops coroutines;
            // Unity also calls OnEnable and OnDisable on the object's scripts.
            active = value;
            if (value) Engine.Wake(this);
            else Engine.StopInactive();
        }
        public T AddComponent<T>() where T : Component
        {
            return (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
        }
        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            if (c is MonoBehaviour && activeInHierarchy) Engine.Wake(this);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls no OnEnable or OnDisable as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal int wokeAt;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Timer { owner = this, method = methodName, at = Engine.now + time, repeat = repeatRate });
        }
        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal int frame;
        internal double until;
        internal WWW www;
    }

    /// <summary>
    /// 2D transform: a parent, ordered children, and a rotation about z only.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;

        public Transform parent { get { return parentT; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        float angle { get { return (parentT == null ? 0 : parentT.angle) + localAngle; } }
        internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.position + Vector3.Turn(Vector3.Scale(parentT.lossyScale, localPosition), parentT.angle); }
            set { localPosition = parentT == null ? value : Vector3.Unscale(Vector3.Turn(value - parentT.position, -parentT.angle), parentT.lossyScale); }
        }
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { localAngle = value.z - (parentT == null ? 0 : parentT.angle); }
        }
        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }
        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(localAngle, 360)); }
            set { localAngle = value.z; }
        }
        public Vector3 up { get { return Vector3.Turn(new Vector3(0, 1, 0), angle); } }

        /// <summary>
        /// Keeps the world position, rotation and scale, as Unity does.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            float a = angle;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            position = pos;
            localAngle = a - (p == null ? 0 : p.angle);
            localScale = p == null ? scale : Vector3.Unscale(scale, p.lossyScale);
        }
        public void Translate(Vector3 translation)
        {
            position += Vector3.Turn(translation, angle);
        }
        internal float Radius(float r)
        {
            Vector3 s = lossyScale;
            return r * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here; Unity's attribute keeps them as min and max for the
        /// inspector.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
