// Stand-in for the Unity engine: UnityEngine.Vector2.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector2, it has no arithmetic operators.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
    }
}
