// Stand-in for the Unity engine (not the engine): objects, game objects, components and the
// transform hierarchy, with only the members that the game's scripts and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored. AddComponent here adds only the component asked for, whereas Unity
        /// also adds the required ones.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }
        public HideFlags hideFlags { get; set; }

        /// <summary>A destroyed object is false and equal to null, as in Unity.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Takes effect at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t = 0) => PlayerLoop.Destroy(obj, t);

        /// <summary>
        /// Both overloads copy only a GameObject, so passing a component fails the cast. Unity
        /// instead clones the component's object and returns the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)PlayerLoop.Clone((GameObject)(Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = PlayerLoop.Clone((GameObject)(Object)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        /// <summary>
        /// Any string is taken as a tag, whereas Unity throws for tags not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            PlayerLoop.scene.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => PlayerLoop.scene.Find(o => o.name == name && o.activeInHierarchy && !o.destroyed);

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>()
        {
            foreach (var component in components)
                if (component is T found && !component.destroyed)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Activating runs OnEnable on the enabled behaviours below.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Deactivating sends nothing here, whereas Unity calls OnDisable on the behaviours
            // that stop being active.
            if (!was && activeInHierarchy)
                PlayerLoop.SendToTree(this, "OnEnable");
        }

        /// <summary>Host only: takes the object and its children out of the scene, as a prefab asset.</summary>
        public GameObject KeepAsAsset()
        {
            isAsset = true;
            PlayerLoop.scene.Remove(this);
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.KeepAsAsset();
            return this;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>Enabling runs OnEnable.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                // Disabling sends nothing here, whereas Unity calls OnDisable.
                if (!was && value && gameObject.activeInHierarchy && this is MonoBehaviour behaviour)
                    PlayerLoop.Send(behaviour, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<KeyValuePair<string, IEnumerator>> coroutines = new List<KeyValuePair<string, IEnumerator>>();

        /// <summary>Runs the named method up to its first yield; the frame step resumes it each frame.</summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            var routine = (IEnumerator)PlayerLoop.Send(this, methodName, value);
            if (routine.MoveNext())
                coroutines.Add(new KeyValuePair<string, IEnumerator>(methodName, routine));
        }

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.Key == methodName);
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child keeps its place relative to its parent when the parent moves or turns.</summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;

        /// <summary>Setting it turns the object about z so that its up points along the value.</summary>
        public Vector3 up
        {
            get => rotation * Vector3.up;
            set => rotation = Quaternion.AngleAxis(Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg, Vector3.forward);
        }

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parent is object)
                parent.children.Remove(this);
            parent = newParent;
            if (parent is object)
                parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }
    }
}
