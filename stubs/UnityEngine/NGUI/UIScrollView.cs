// Stand-in for NGUI's UIScrollView: a panel that scrolls sideways (NGUI's default movement; no view
// sets another). No dragging is simulated.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public bool canMoveHorizontally
    {
        get
        {
            return true;
        }
    }

    public bool canMoveVertically
    {
        get
        {
            return false;
        }
    }
}
