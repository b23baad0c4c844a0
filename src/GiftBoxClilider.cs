/*
 * Each time this component is enabled, it turns each assigned collider on only when its
 * ALBERIXManager flag equals 1.
 */
using UnityEngine;

public class GiftBoxClilider: MonoBehaviour
{
    public BoxCollider2D box;
    public BoxCollider2D superBox;

    private void OnEnable()
    {
        if (box!=null)
        box.enabled = ALBERIXManager.sharedInstance.GiftBoxClilider == 1;
        if (superBox != null)
            superBox.enabled = ALBERIXManager.sharedInstance.SuperShowOpenGift == 1;
    }
}
