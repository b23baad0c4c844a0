// Stand-in for NGUI's UICenterOnChild: centers a scroll view on a child after a drag. No dragging is
// simulated, so it only holds the callback and the spring strength it was given.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public float springStrength = 8f;
}
