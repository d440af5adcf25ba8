// Stand-in for the Unity engine (UnityEngine), which cannot run here: game objects, components and transforms.
// Rotations are kept as Euler angles (0 to 360) and are not passed on to children.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            SceneManager.GetActiveScene().objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        /// <summary>
        /// Awake is not called here, while Unity runs a new component's Awake at once when its
        /// GameObject is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponents<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// A method that no component has is skipped silently, where Unity's default SendMessage
        /// logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            SendMessage(methodName, value);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T component = current.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        private Vector3 localEulerAnglesValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        public Vector3 localEulerAngles
        {
            get => localEulerAnglesValue;
            set => localEulerAnglesValue = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 eulerAngles => localEulerAngles;

        public Quaternion localRotation
        {
            get => new Quaternion { eulerAngles = localEulerAngles };
            set => localEulerAngles = value.eulerAngles;
        }

        /// <summary>
        /// relativeTo is ignored and the angles are simply added per axis, where Unity composes the
        /// rotation in the given space.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            localEulerAngles += eulers;
        }

        /// <summary>
        /// Returns the vector unchanged; Unity applies the transform's rotation and scale.
        /// </summary>
        public Vector3 TransformVector(Vector3 vector) => vector;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                localPosition = newParent == null ? worldPosition : worldPosition - newParent.position;
            }
        }

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }
}
