// Stand-in for the Unity engine: UnityEngine.Camera (holds its values; an orthographic view of a 1280x720 screen).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const int pixelWidth = 1280;
        private const int pixelHeight = 720;
        private const float orthographicSize = 5f;

        // the first enabled camera on a live object (no object is tagged here)
        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineHost.Roots)
                {
                    foreach (Camera c in root.GetComponentsInChildren<Camera>())
                    {
                        if (c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        private float PixelsPerUnit
        {
            get { return pixelHeight * 0.5f / orthographicSize; }
        }

        public Vector3 WorldToScreenPoint(Vector3 _position)
        {
            Vector3 d = _position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + pixelWidth * 0.5f, d.y * PixelsPerUnit + pixelHeight * 0.5f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (_position.x - pixelWidth * 0.5f) / PixelsPerUnit, p.y + (_position.y - pixelHeight * 0.5f) / PixelsPerUnit, p.z + _position.z);
        }
    }
}
