// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy, local and world position/rotation/scale).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Transform, rotation and lossyScale are internal and SetParent is private,
    /// with no worldPositionStays choice. GetChild with an out-of-range index throws the list's
    /// ArgumentOutOfRangeException, where Unity throws its own exception.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyLocal(Transform _src)
        {
            localPosition = _src.localPosition;
            localRotation = _src.localRotation;
            localScale = _src.localScale;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        // the world position, rotation and scale stay
        private void SetParent(Transform _parent)
        {
            if (_parent == m_Parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            GameObject go = gameObject;
            bool wasLive = go.IsLive;
            if (m_Parent == null)
            {
                EngineHost.RemoveRoot(go);
            }
            AttachRaw(_parent);
            if (_parent == null && !go.m_IsAsset)
            {
                EngineHost.AddRoot(go);
            }
            position = pos;
            rotation = rot;
            Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
            localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            bool isLive = go.IsLive;
            if (!wasLive && isLive)
            {
                GameObject.ActivateTree(go);
            }
            else if (wasLive && !isLive)
            {
                GameObject.DeactivateTree(go);
            }
        }

        private static float Div(float _a, float _b)
        {
            return _b == 0f ? _a : _a / _b;
        }

        // hierarchy change only (no lifecycle, no root list)
        internal void AttachRaw(Transform _parent)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = _parent;
            if (_parent != null)
            {
                _parent.m_Children.Add(this);
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int _index)
        {
            return m_Children[_index];
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public Transform Find(string _path)
        {
            Transform t = this;
            foreach (string part in _path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part && !child.gameObject.m_Destroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string _path)
        {
            return Find(_path);
        }

        // ---- world values (rotation and scale of the parents are applied) ----

        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        internal Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        internal Vector3 TransformPoint(Vector3 _p)
        {
            return position + rotation * Vector3.Scale(lossyScale, _p);
        }

        public Vector3 InverseTransformPoint(Vector3 _p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (_p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
    }
}
