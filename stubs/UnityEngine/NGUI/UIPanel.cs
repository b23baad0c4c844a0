// Stand-in for NGUI's UIPanel: the root of a group of widgets, with its draw depth and sorting.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;

    public int sortingOrder;

    public string sortingLayerName;

    public GameObject cachedGameObject
    {
        get
        {
            return gameObject;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            return transform;
        }
    }
}
