// Stand-in for the Unity engine: UnityEngine.GameObject (tree of Transforms, activation, components, SendMessage, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        // 资源模板（Resources.Load 读出的预制体）：不在场景里，不跑生命周期
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        private Transform m_Transform;

        /// <summary>
        /// Unity's layer property accepts only 0 to 31; this field takes any int without a check.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name) : this(_name, true)
        {
        }

        internal GameObject(string _name, bool _register)
        {
            name = _name;
            m_IsAsset = EngineHost.s_LoadingAssets > 0;
            m_Transform = new Transform();
            AttachComponent(m_Transform);
            if (_register && !m_IsAsset)
            {
                EngineHost.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
            }
        }

        // 在场景里且激活：生命周期生效
        internal bool IsLive
        {
            get { return !m_IsAsset && !m_Destroyed && activeInHierarchy; }
        }

        public void SetActive(bool _value)
        {
            if (m_ActiveSelf == _value)
            {
                return;
            }
            bool wasLive = IsLive;
            m_ActiveSelf = _value;
            bool isLive = IsLive;
            if (!wasLive && isLive)
            {
                ActivateTree(this);
            }
            else if (wasLive && !isLive)
            {
                DeactivateTree(this);
            }
        }

        // Awake/OnEnable for every live object of the tree, parents first
        internal static void ActivateTree(GameObject _go)
        {
            foreach (Component c in _go.m_Components.ToArray())
            {
                if (!_go.IsLive)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed)
                {
                    mb.AwakeAndEnable();
                }
            }
            foreach (Transform child in _go.transform.m_Children.ToArray())
            {
                if (child.gameObject.IsLive)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        // OnDisable and coroutine stop for every object of the tree that was live
        internal static void DeactivateTree(GameObject _go)
        {
            foreach (Component c in _go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.Disable();
                    EngineHost.StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in _go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        internal void AttachComponent(Component _c)
        {
            _c.m_GameObject = this;
            m_Components.Add(_c);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component c = (Component)Activator.CreateInstance(_type, true);
            AttachComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && IsLive)
            {
                mb.AwakeAndEnable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type _type)
        {
            foreach (Component c in m_Components)
            {
                if (_type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Internal here, unlike Unity's public GetComponent(string).
        /// </summary>
        internal Component GetComponent(string _type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == _type && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Internal here, unlike Unity's public GetComponents&lt;T&gt;.
        /// </summary>
        internal T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        private Component GetComponentInChildren(Type _type)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            Component c = GetComponent(_type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                c = child.gameObject.GetComponentInChildren(_type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject _go, List<T> _list)
        {
            if (!_go.activeInHierarchy)
            {
                return;
            }
            _list.AddRange(_go.GetComponents<T>());
            foreach (Transform child in _go.m_Transform.m_Children)
            {
                CollectInChildren(child.gameObject, _list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string _methodName)
        {
            SendMessage(_methodName, null);
        }

        // not sent to inactive objects
        public void SendMessage(string _methodName, object _value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = EngineHost.FindMethod(mb.GetType(), _methodName, _value != null);
                if (m != null)
                {
                    received = true;
                    EngineHost.CallMessage(mb, m, _value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + _methodName + " has no receiver! (" + name + ")");
            }
        }

        // ---- static find ----

        public static GameObject Find(string _name)
        {
            string path = _name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            List<GameObject> roots = EngineHost.Roots;
            if (rest != null)
            {
                foreach (GameObject root in roots)
                {
                    if (root.name == first && root.activeInHierarchy)
                    {
                        Transform t = root.transform.Find(rest);
                        if (t != null && t.gameObject.activeInHierarchy)
                        {
                            return t.gameObject;
                        }
                    }
                }
            }
            foreach (GameObject root in roots)
            {
                GameObject found = FindActive(root, first, rest);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindActive(GameObject _go, string _name, string _rest)
        {
            if (!_go.activeInHierarchy)
            {
                return null;
            }
            if (_go.name == _name)
            {
                if (_rest == null)
                {
                    return _go;
                }
                Transform t = _go.transform.Find(_rest);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            foreach (Transform child in _go.m_Transform.m_Children)
            {
                GameObject found = FindActive(child.gameObject, _name, _rest);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
