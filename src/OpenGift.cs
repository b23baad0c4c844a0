/*
 * Opens the gift dialog for this component's giftID when clicked.
 */
using UnityEngine;

public class OpenGift : MonoBehaviour {
    public int giftID;
    public virtual void OnClick(){
        GiftControler.Instance.ShowGiftDialogByID(giftID, null, null);
    }
}
