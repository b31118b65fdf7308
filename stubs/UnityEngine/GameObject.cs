// Stand-in for the Unity engine: GameObject, the node of the live object tree holding components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        // A prefab loaded from Resources: a template outside the scene, never woken; its copies are.
        internal bool isPrefab;
        private bool m_activeSelf = true;
        private Transform m_transform;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, false, components)
        {
        }

        internal GameObject(string name, bool prefab, params Type[] components)
        {
            this.name = name;
            isPrefab = prefab;
            if (!prefab)
            {
                Scheduler.Register(this);
            }
            AddComponent(typeof(Transform));
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws for a tag not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return m_activeSelf && !destroyed && !isPrefab && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_activeSelf = value;
            ActivityChanged(before);
        }

        // Sends Awake/OnEnable or OnDisable through the subtree whose activity in the hierarchy changed.
        internal void ActivityChanged(bool wasActive)
        {
            bool now = activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (now)
                {
                    Scheduler.Wake(c);
                }
                else
                {
                    if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed)
                    {
                        Scheduler.Message(c, "OnDisable");
                    }
                    // Deactivating an object stops its coroutines for good.
                    if (c is MonoBehaviour mb)
                    {
                        Scheduler.StopCoroutines(mb, co => true);
                    }
                }
            }
            foreach (Transform child in m_transform)
            {
                if (child.gameObject.m_activeSelf)
                {
                    child.gameObject.ActivityChanged(wasActive);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType) && m_transform != null)
            {
                return componentType.IsInstanceOfType(m_transform) ? m_transform : ReplaceTransform(componentType);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            components.Add(c);
            if (c is Transform t && m_transform == null)
            {
                m_transform = t;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (activeInHierarchy)
            {
                Scheduler.Wake(c);
            }
            return c;
        }

        // A RectTransform takes the place of the plain Transform, keeping parent and children.
        private Transform ReplaceTransform(Type type)
        {
            Transform old = m_transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_gameObject = this;
            t.awoken = true;
            t.CopyLocal(old);
            components[components.IndexOf(old)] = t;
            m_transform = t;
            Transform p = old.parent;
            int index = old.GetSiblingIndex();
            old.Detach();
            t.SetParent(p, false);
            t.SetSiblingIndex(index);
            foreach (Transform child in old)
            {
                child.SetParent(t, false);
            }
            old.destroyed = true;
            return t;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            Collect(type, false, true, list);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, false, list);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), false));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponent(typeof(T));
                    if (c != null)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        private void Collect(Type type, bool includeInactive, bool selfOnly, List<Component> list)
        {
            if (!includeInactive && !selfOnly && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    list.Add(c);
                }
            }
            if (!selfOnly)
            {
                for (int i = 0; i < m_transform.childCount; i++)
                {
                    m_transform.GetChild(i).gameObject.Collect(type, includeInactive, false, list);
                }
            }
        }

        private static T[] Cast<T>(Component[] components)
        {
            var result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && Scheduler.HasMessage(c, methodName))
                {
                    received = true;
                    Scheduler.Message(c, methodName, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scheduler.GameObjects())
            {
                if (go.activeInHierarchy && (go.name == name || name.Contains("/") && go.transform.Path() == name.TrimStart('/')))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scheduler.GameObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().mesh = new Mesh { name = type.ToString() };
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                    go.AddComponent<CapsuleCollider>();
                    break;
                // Cylinder, Plane and Quad all get a BoxCollider here; Unity gives a Cylinder a
                // CapsuleCollider and a Plane or Quad a MeshCollider.
                default:
                    go.AddComponent<BoxCollider>();
                    break;
            }
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            for (int i = m_transform.childCount - 1; i >= 0; i--)
            {
                m_transform.GetChild(i).gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (wasActive && c is Behaviour b && b.enabled && c.awoken)
                {
                    Scheduler.Message(c, "OnDisable");
                }
            }
            foreach (Component c in components.ToArray())
            {
                if (c.awoken)
                {
                    Scheduler.Message(c, "OnDestroy");
                }
                c.destroyed = true;
                Scheduler.Forget(c);
            }
            m_transform.Detach();
            destroyed = true;
            Scheduler.Unregister(this);
        }

        // Copies the subtree and its components' fields; references into the copied subtree are
        // pointed at the copies, as the engine does for prefabs.
        internal override Object Clone()
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(null, map);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component original && !(original is Transform))
                {
                    CopyFields(original, (Component)pair.Value, map);
                }
            }
            copy.WakeTree();
            return copy;
        }

        private GameObject CopyTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name);
            copy.m_activeSelf = false;
            if (m_transform.GetType() != typeof(Transform))
            {
                copy.ReplaceTransform(m_transform.GetType());
            }
            copy.layer = layer;
            copy.tag = tag;
            map[this] = copy;
            map[m_transform] = copy.m_transform;
            copy.m_transform.CopyLocal(m_transform);
            copy.m_transform.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.m_gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            }
            for (int i = 0; i < m_transform.childCount; i++)
            {
                m_transform.GetChild(i).gameObject.CopyTree(copy.m_transform, map);
            }
            copy.m_activeSelf = m_activeSelf;
            return copy;
        }

        private void WakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                Scheduler.Wake(c);
            }
            for (int i = 0; i < m_transform.childCount; i++)
            {
                m_transform.GetChild(i).gameObject.WakeTree();
            }
        }

        /// <summary>
        /// Every instance field of the component's own types is copied here, private and
        /// non-serialized ones included, and CopyValue shares any object that is not an array, a
        /// List or a part of the copied subtree; Unity's Instantiate copies only serialized fields,
        /// making new instances of serializable class values and leaving other fields at their
        /// defaults.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly || t.Assembly != typeof(Object).Assembly)
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array && !(value is string))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            return value;
        }
    }

    public enum PrimitiveType
    {
        Sphere,
        Capsule,
        Cylinder,
        Cube,
        Plane,
        Quad
    }
}
