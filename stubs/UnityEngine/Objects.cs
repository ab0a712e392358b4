// Stand-in for Unity (UnityEngine): scene objects, their components and transforms. Every
// GameObject made is in the scene that Engine runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => (object)a == b || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            T copy = Copy(original, out GameObject root);
            Engine.Wake(root);
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Copy(original, out GameObject root);
            root.transform.position = position;
            root.transform.rotation = rotation;
            Engine.Wake(root);
            return copy;
        }

        // Copies the original's GameObject with its children and components, then points every
        // reference into the copied hierarchy at the copy.
        static T Copy<T>(T original, out GameObject root) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            CopyTree(source, copies);
            foreach (Object copy in copies.Values)
            {
                for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(copy);
                        if (value is IList list)
                        {
                            IList copiedList = list is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(list.GetType());
                            for (int i = 0; i < list.Count; i++)
                            {
                                if (copiedList is Array)
                                    copiedList[i] = CopyOf(list[i], copies);
                                else
                                    copiedList.Add(CopyOf(list[i], copies));
                            }
                            value = copiedList;
                        }
                        field.SetValue(copy, CopyOf(value, copies));
                    }
                }
            }
            root = (GameObject)copies[source];
            root.transform.parentTransform = null;
            root.name = source.name + "(Clone)";
            return (T)copies[original];
        }

        static void CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            // MemberwiseClone keeps every field, private and non-serialized ones included, where
            // Unity's Instantiate copies serialized fields only.
            GameObject copy = (GameObject)source.MemberwiseClone();
            copies[source] = copy;
            Engine.objects.Add(copy);
            foreach (Component component in source.components)
            {
                Component copiedComponent = (Component)component.MemberwiseClone();
                if (copiedComponent is MonoBehaviour script)
                    script.awoken = script.started = false;
                copies[component] = copiedComponent;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copies);
        }

        static object CopyOf(object value, Dictionary<Object, Object> copies) => value is Object original && copies.TryGetValue(original, out Object copy) ? copy : value;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj is not null)
                Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag is set that the project does
        /// not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the script's IEnumerator method of that name to its first yield now; Engine resumes
        // it from there.
        public void StartCoroutine(string methodName)
        {
            Engine.Resume(this, (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        // Turns in local space: about z, then x, then y.
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    }
}
