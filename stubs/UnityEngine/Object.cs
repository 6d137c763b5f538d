// Stand-in for the Unity engine: objects, components, the transform hierarchy and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>As in Unity, a destroyed object equals null and converts to false.</summary>
        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies a game object with its children and components; the copy is live.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only game objects are copied in this stub; Unity also takes a component, copies its
            // whole object and returns the copy's matching component.
            return (T)(Object)Host.Clone(original as GameObject, original.name + "(Clone)");
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Host.destroyQueue.Add(obj);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

        /// <summary>Deactivating ends the coroutines of every script below this object.</summary>
        public void SetActive(bool value)
        {
            // Changing activity sends no OnEnable or OnDisable here, while Unity sends them to the
            // scripts of the objects it activates or deactivates.
            active = value;
            if (!value)
            {
                Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string value) { return tag == value; }

        /// <summary>The first active object in play with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object's components and those of its active children.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>Awake runs at once when the game is playing.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Awake runs here even when this object is inactive, whereas Unity delays it until the
            // object is active.
            if (Host.playing)
            {
                Host.Send(component, "Awake");
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return gameObject.GetComponent<Collider2D>(); } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
    }

    /// <summary>
    /// 2D transform: a child moves, turns and mirrors (negative x scale) with its parent; z adds up.
    /// </summary>
    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal float localAngle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                float worldAngle = angle;
                Vector3 worldScale = lossyScale;
                SetParentKeepingLocal(value);
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                localAngle = worldAngle - (value == null ? 0 : value.angle);
                position = worldPosition;
            }
        }

        internal void SetParentKeepingLocal(Transform value)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = value;
            if (value != null)
            {
                value.children.Add(this);
            }
        }

        float angle { get { return localAngle + (parent == null ? 0 : parent.angle); } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        /// <summary>World point of a local point: scale, then turn, then the parent's transform.</summary>
        public Vector3 TransformPoint(Vector3 local)
        {
            double a = localAngle * Math.PI / 180;
            float x = local.x * localScale.x, y = local.y * localScale.y;
            Vector3 p = new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)) + localPosition.x,
                (float)(x * Math.Sin(a) + y * Math.Cos(a)) + localPosition.y, local.z + localPosition.z);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = parent == null ? world : parent.InverseTransformPoint(world);
            double a = -localAngle * Math.PI / 180;
            float x = p.x - localPosition.x, y = p.y - localPosition.y;
            return new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)) / localScale.x,
                (float)(x * Math.Sin(a) + y * Math.Cos(a)) / localScale.y, p.z - localPosition.z);
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            set { localAngle = value.eulerAngles.z - (parent == null ? 0 : parent.angle); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Runs the first step now; the rest after Update, each frame or after a wait.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This overload returns nothing in this stub, so one coroutine cannot yield on
            // another; Unity's StartCoroutine returns a Coroutine for that.
            Host.StartCoroutine(this, routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            Host.StartCoroutine(this, (IEnumerator)Host.Find(GetType(), methodName, 0).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Host.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
        }

        /// <summary>Calls the method by name after the delay, in scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add(new Host.Delayed { owner = this, name = methodName, time = Time.time + time });
        }
    }
}
