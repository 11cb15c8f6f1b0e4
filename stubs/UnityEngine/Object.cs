// Stand-in for the Unity engine: objects, components and transforms, written from what the
// scripts call. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed Object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            // This stub destroys at once: the object counts as null and loses its components and
            // children straight away. Unity destroys it only after the current frame's update
            // loop.
            if (obj == null) return;
            obj.destroyed = true;
            obj.Release();
        }

        internal virtual void Release() { }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// Clones the original's object with its children and components, places it and wakes it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return original is GameObject ? clone as T : (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // This stub only wakes scripts here and sends no OnEnable or OnDisable, unlike Unity.
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) Engine.Awake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        /// <summary>
        /// This stub checks the object's own component even when the object is inactive. Unity, by
        /// default, returns components only from active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // The object itself first, then its active children depth first.
            T found = GetComponent<T>();
            foreach (Transform child in transform)
                if (found == null && child.gameObject.activeInHierarchy) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of this object: with the
        /// value when the method takes a parameter, else without.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script handles passes silently here, unlike Unity, whose default
            // options report an error.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(behaviour, methodName, value);
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { tag = tag, layer = layer, active = active };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            foreach (var component in components.Skip(1)) clone.components.Add(component.Copy(clone));
            foreach (Transform child in transform) child.gameObject.Clone(clone.transform);
            return clone;
        }

        internal override void Release()
        {
            foreach (Transform child in transform) Destroy(child.gameObject);
            foreach (var component in components.ToArray()) Destroy(component);
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        // Field values are copied; the copy is not yet awake.
        internal Component Copy(GameObject owner)
        {
            // Fields are copied as they are, so a reference to an object inside the source still
            // points there. Unity's Instantiate redirects such references to the clone.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }

        // A script that has woken gets OnDestroy.
        internal override void Release()
        {
            if (this is MonoBehaviour behaviour && awoken) Engine.Call(behaviour, "OnDestroy");
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent => parentTransform;

        // A child's world position follows its parent's position and rotation.
        public Vector3 position
        {
            // No scale is applied here, unlike Unity, whose world position also applies the
            // parents' scale.
            get => parentTransform is null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position;
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        // The direct children in order.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this));
    }

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
