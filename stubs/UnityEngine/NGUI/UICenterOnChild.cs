// Stand-in for NGUI's UICenterOnChild: centers a scroll view on a child. No dragging is simulated:
// when it starts it centers on the child nearest the panel's centre and reports it through onCenter.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public float springStrength = 8f;

    void Start()
    {
        UIPanel panel = GetComponentInParent<UIPanel>();
        if (panel == null || transform.childCount == 0)
        {
            return;
        }
        // the panel's centre, in this object's space
        Vector3 centre = -(panel.transform.localPosition + transform.localPosition);
        Transform nearest = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (nearest == null || (child.localPosition - centre).magnitude < (nearest.localPosition - centre).magnitude)
            {
                nearest = child;
            }
        }
        SpringPanel.Begin(panel.cachedGameObject, -(nearest.localPosition + transform.localPosition), springStrength);
        if (onCenter != null)
        {
            onCenter(nearest.gameObject);
        }
    }
}
