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
    /// A camera that draws the given layer: here every camera draws every layer, so the main camera.
    /// </summary>
    public static Camera FindCameraForLayer(int _layer)
    {
        return Camera.main;
    }
}
