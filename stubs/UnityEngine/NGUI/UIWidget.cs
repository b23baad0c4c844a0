// Stand-in for NGUI's UIWidget: the base of drawn UI elements. Nothing is drawn; it holds depth and color.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;

    public Color color = Color.white;
}
