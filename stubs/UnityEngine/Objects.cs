// Stand-in for Unity's scene objects and components (Unity is not to be had here): only the members the
// game's scripts call. A scene is the list of GameObjects in Engine; there is no parenting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.SelectMany(o => o.Components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        /// <summary>
        /// In this stub, any string is taken, unlike Unity, which throws when a tag not defined in
        /// the tag manager is set or searched for.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        // Adds the components the type's [RequireComponent] names first, as the editor does.
        Component Add(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!Components.Any(require.Required.IsInstanceOfType))
                {
                    Add(require.Required);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        // No parenting: the local rotation is the rotation.
        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Started;

        // Runs the routine at once up to its first yield; Engine.Frame resumes it once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            // In this stub, a yielded IEnumerator is not run as a nested routine, unlike Unity,
            // which waits for it to finish.
            if (routine.MoveNext())
            {
                Engine.Coroutines.Add(routine);
            }
        }
    }

    public class Camera : Behaviour
    {
    }

    // Collides with the ground plane y = 0 only.
    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0f;
            if (isGrounded)
            {
                position.y = 0f;
            }
            transform.position = position;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type Required;

        public RequireComponent(Type requiredComponent)
        {
            Required = requiredComponent;
        }
    }
}
