/*
 * Shows or hides the shadow by activating or deactivating its own GameObject.
 */
using UnityEngine;

/// <summary>
/// 角色脚下的影子（单独的子物体）
/// </summary>
public class Shadow : MonoBehaviour
{
    public void ShowShadow(bool _show)
    {
        gameObject.SetActive(_show);
    }
}
