// Stand-in for the Unity engine: UnityEngine.Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static int Range(int _min, int _max)
        {
            return _max <= _min ? _min : s_Random.Next(_min, _max);
        }

        public static float Range(float _min, float _max)
        {
            return _min + (float)s_Random.NextDouble() * (_max - _min);
        }

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }
    }
}
