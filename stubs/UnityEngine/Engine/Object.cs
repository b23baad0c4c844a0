// Stand-in for the Unity engine: UnityEngine.Object (name, Destroy, DontDestroyOnLoad, Instantiate, null on destroyed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId = 1;
        private readonly int m_Id = s_NextId++;
        private string m_Name = "";

        // 已销毁（Destroy 生效之后）
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object _other)
        {
            return ReferenceEquals(this, _other) || (_other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        internal static bool IsAlive(Object _o)
        {
            return !ReferenceEquals(_o, null) && !_o.m_Destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool aliveA = IsAlive(_a);
            bool aliveB = IsAlive(_b);
            if (!aliveA || !aliveB)
            {
                return !aliveA && !aliveB;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        // ---- Destroy ----

        // at the end of the frame
        public static void Destroy(Object _obj)
        {
            if (IsAlive(_obj))
            {
                EngineHost.ScheduleDestroy(_obj);
            }
        }

        public static void DontDestroyOnLoad(Object _obj)
        {
            GameObject go = _obj as GameObject;
            if (go == null && _obj is Component)
            {
                go = ((Component)_obj).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_DontDestroy = true;
            }
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object _original)
        {
            return Clone(_original, null);
        }

        public static Object Instantiate(Object _original, Transform _parent)
        {
            return Clone(_original, _parent);
        }

        private static Object Clone(Object _original, Transform _parent)
        {
            if (!IsAlive(_original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = _original as GameObject;
            if (srcGo == null && _original is Component)
            {
                srcGo = ((Component)_original).gameObject;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copyGo = CloneTree(srcGo, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copyGo.name = srcGo.name + "(Clone)";

            Transform t = copyGo.transform;
            if (_parent != null)
            {
                t.AttachRaw(_parent);
            }
            else if (!copyGo.m_IsAsset)
            {
                EngineHost.AddRoot(copyGo);
            }
            if (copyGo.IsLive)
            {
                GameObject.ActivateTree(copyGo);
            }
            return (Object)map[_original];
        }

        private static GameObject CloneTree(GameObject _src, Dictionary<object, object> _map, List<KeyValuePair<Component, Component>> _pairs)
        {
            GameObject go = new GameObject(_src.name, false);
            go.m_ActiveSelf = _src.m_ActiveSelf;
            go.layer = _src.layer;
            _map[_src] = go;
            _map[_src.transform] = go.transform;
            go.transform.CopyLocal(_src.transform);
            foreach (Component c in _src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AttachComponent(copy);
                _map[c] = copy;
                _pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in _src.transform.m_Children)
            {
                if (child.gameObject.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child.gameObject, _map, _pairs);
                childCopy.transform.AttachRaw(go.transform);
            }
            return go;
        }

        // ---- 字段复制（Unity 序列化规则的简化版）----

        private static bool IsStandIn(Type _t)
        {
            return _t.Assembly == typeof(Object).Assembly;
        }

        private static bool IsSkippedType(Type _t)
        {
            if (_t.IsInterface || (_t.IsGenericType && !IsListType(_t)))
            {
                return true;
            }
            return false;
        }

        private static bool IsListType(Type _t)
        {
            return _t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializedField(FieldInfo _f)
        {
            if (_f.IsStatic || _f.IsLiteral || _f.IsInitOnly || _f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (IsSkippedType(_f.FieldType))
            {
                return false;
            }
            if (IsStandIn(_f.DeclaringType))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(_f.FieldType))
            {
                return false;
            }
            return _f.IsPublic || _f.IsDefined(typeof(SerializeField), true) || _f.Name.StartsWith("<");
        }

        private static void CopyFields(Component _src, Component _dst, Dictionary<object, object> _map)
        {
            if (_src is Behaviour)
            {
                ((Behaviour)_dst).m_Enabled = ((Behaviour)_src).m_Enabled;
            }
            for (Type t = _src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerializedField(f))
                    {
                        f.SetValue(_dst, CloneValue(f.GetValue(_src), _map));
                    }
                }
            }
        }

        private static object CloneValue(object _v, Dictionary<object, object> _map)
        {
            if (_v == null)
            {
                return null;
            }
            Type t = _v.GetType();
            if (_v is Object)
            {
                object mapped;
                return _map.TryGetValue(_v, out mapped) ? mapped : _v;
            }
            if (t.IsValueType || _v is string || _v is Delegate)
            {
                return _v;
            }
            object done;
            if (_map.TryGetValue(_v, out done))
            {
                return done;
            }
            if (t.IsArray)
            {
                Array src = (Array)_v;
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                _map[_v] = arr;
                for (int i = 0; i < src.Length; i++)
                {
                    arr.SetValue(CloneValue(src.GetValue(i), _map), i);
                }
                return arr;
            }
            if (IsListType(t))
            {
                IList src = (IList)_v;
                IList list = (IList)Activator.CreateInstance(t);
                _map[_v] = list;
                foreach (object item in src)
                {
                    list.Add(CloneValue(item, _map));
                }
                return list;
            }
            if (IsSkippedType(t) || !(t.IsDefined(typeof(SerializableAttribute), false) || IsStandIn(t)))
            {
                return _v;
            }
            // 可序列化的类：逐字段深拷贝
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            _map[_v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, CloneValue(f.GetValue(_v), _map));
                }
            }
            return copy;
        }
    }
}
