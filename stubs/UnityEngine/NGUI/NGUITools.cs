// Stand-in for NGUI's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// The component of that type on the object, added if it has none.
    /// </summary>
    public static T AddMissingComponent<T>(this GameObject _go) where T : Component
    {
        T comp = _go.GetComponent<T>();
        if (comp == null)
        {
            comp = _go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>
    /// A camera that draws the given layer (the main camera first), or null if none does.
    /// </summary>
    public static Camera FindCameraForLayer(int _layer)
    {
        int layerMask = 1 << _layer;
        Camera cam = Camera.main;
        if (cam != null && (cam.cullingMask & layerMask) != 0)
        {
            return cam;
        }
        foreach (Camera c in Camera.allCameras)
        {
            if (c != null && (c.cullingMask & layerMask) != 0)
            {
                return c;
            }
        }
        return null;
    }
}
