// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour):
// Unity does not run here, so this plain replacement keeps the scene, the prefabs and their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b))
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        // Copies the hierarchy, its components and their public fields; references into the copied
        // hierarchy point at the copies. The clone is live at once: Awake runs before this returns.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(original, null, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            foreach (Object copy in copies.Values)
            {
                if (copy is MonoBehaviour)
                {
                    Host.Awake((MonoBehaviour)copy);
                }
            }
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.active = original.active;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.Attach(parent);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (!(component is Transform))
                {
                    copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
                }
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static void CopyFields(Object original, Object copy, Dictionary<Object, Object> copies)
        {
            for (Type type = original.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Copies only public fields, whereas Unity also copies private fields marked
                // SerializeField.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(original), copies));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object copy;
            if (value is Object && copies.TryGetValue((Object)value, out copy))
            {
                return copy;
            }
            // Only generic lists get a new instance. An array comes back as the same object, so
            // the clone and the original share it, whereas Unity gives the clone its own array.
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, copies));
                }
                return list;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here, whereas Unity's Destroy waits until after the
            // current Update loop.
            if (!Alive(obj))
            {
                return;
            }
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                foreach (Component component in gameObject.components.ToArray())
                {
                    Destroy(component);
                }
                gameObject.transform.Attach(null);
                Host.scene.Remove(gameObject);
            }
            else
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                {
                    Host.Send(behaviour, "OnDestroy");
                }
            }
            obj.destroyed = true;
        }

        // Keeps the whole root object of a GameObject or a component through level loads.
        public static void DontDestroyOnLoad(Object target)
        {
            // Walks up to the root and keeps that, whereas Unity accepts only root objects and
            // logs a warning for any other.
            Transform transform = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
            while (transform.parent != null)
            {
                transform = transform.parent;
            }
            transform.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        internal bool asset;
        public Transform transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            asset = Host.buildingPrefab > 0;
            transform = (Transform)Add(new Transform());
            if (!asset)
            {
                Host.scene.Add(this);
            }
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)Add(new T());
            if (component is MonoBehaviour)
            {
                Host.Awake(component as MonoBehaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Includes components on inactive children too, unlike Unity, whose
        /// GetComponentsInChildren skips inactive objects unless asked to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Sends no OnEnable or OnDisable, which Unity does when an object's activity changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    // Awake, Start, FixedUpdate, Update and OnDestroy are found by name and sent by the host's frame loop.
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }
}
