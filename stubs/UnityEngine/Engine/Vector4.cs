// Stand-in for the Unity engine: UnityEngine.Vector4.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Vector4, it has no operators or constants.
    /// </summary>
    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Vector4 Lerp(Vector4 _a, Vector4 _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Vector4(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t, _a.w + (_b.w - _a.w) * _t);
        }
    }
}
