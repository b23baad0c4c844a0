// Stand-in for the Unity engine: UnityEngine.Rect.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only yMin and yMax are derived here, unlike Unity's fuller Rect.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
    }
}
