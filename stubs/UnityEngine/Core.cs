// Stand-in for the Unity engine: objects, components, transforms and the scripts' life cycle.
// Written from what the game's scripts need; the host drives it through Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and is false in "if (obj)", as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !(obj is null) && !obj.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        internal Object CloneRaw()
        {
            return (Object)MemberwiseClone();
        }

        // Takes effect at the end of the frame, or after t seconds of scaled time.
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.DestroyLater(obj, t);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.m_GameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => m_Active;

        public bool activeInHierarchy => !destroyed && m_Active
            && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            var before = Engine.Snapshot(this);
            m_Active = value;
            Engine.ApplyActivation(before);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T));
            Engine.Serialize(component);
            component.m_GameObject = this;
            components.Add(component);
            // Only Awake is sent here; unlike Unity, no OnEnable follows it when a behaviour is
            // added to an active object.
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Engine.Activate(behaviour);
            }
            return component;
        }

        // A base type finds a derived component.
        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            // The name is compared whole, so a string with slashes is matched as a plain name,
            // whereas Unity's Find treats a slash-separated string as a path through the
            // hierarchy.
            return Engine.objects.Find(o => o.activeInHierarchy && o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no active object carries gives null here, and an empty array in
            // FindGameObjectsWithTag; Unity instead throws a UnityException when the tag is not
            // defined in the project's tag list.
            return Engine.objects.Find(o => o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;

        public override string name
        {
            get => m_GameObject.name;
            set => m_GameObject.name = value;
        }

        public string tag
        {
            get => m_GameObject.tag;
            set => m_GameObject.tag = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        // Calls the named method, private ones too, on the scripts of this object and its active
        // children.
        public void BroadcastMessage(string methodName, object value)
        {
            // A receiver that is missing, or whose parameter type does not fit the value, is
            // skipped silently here, whereas Unity's BroadcastMessage by default logs an error
            // when no receiver is found.
            Engine.SendMessage(m_GameObject, methodName, value);
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.BroadcastMessage(methodName, value);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub: setting it sends no OnEnable or OnDisable, unlike Unity, and
        /// only decides whether the engine loop calls the behaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.RemoveAll(c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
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
        internal object wait;
        internal int frame;
        internal double resumeAt;
    }

    public class YieldInstruction
    {
    }

    // Ends after that much scaled time; never while timeScale is 0.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        Transform m_Parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get => m_Parent;
            set
            {
                if (ReferenceEquals(value, m_Parent))
                {
                    return;
                }
                var worldPosition = position;
                var worldRotation = rotation;
                var before = Engine.Snapshot(gameObject);
                m_Parent?.children.Remove(this);
                m_Parent = value;
                value?.children.Add(this);
                // Only position and rotation are restored; localScale is left as it was, whereas
                // Unity also adjusts it so the world scale stays the same.
                position = worldPosition;
                rotation = worldRotation;
                Engine.ApplyActivation(before);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            m_Parent = value;
            value.children.Add(this);
        }

        public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException.
            return children[index];
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // Translate and Rotate work in the object's own space, Unity's default.
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            position += (relativeTo == Space.World ? Quaternion.identity : rotation) * new Vector3(x, y, z);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }
}
