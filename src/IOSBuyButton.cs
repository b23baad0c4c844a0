/*
 * Shows one of two buy-button variants and returns the one made active. The ios object gets
 * iosText, but only on iOS and only when that text is non-empty. Otherwise the android object is
 * shown, with androidText written to each of its child labels.
 */
using UnityEngine;

public class IOSBuyButton : MonoBehaviour
{
    public GameObject ios;
    public GameObject android;

    public GameObject Show(string iosText, string androidText)
    {
        if (ALBERIXManager.sharedInstance.MobileType != ALBERIXManager.Mobile_Type.IOS || string.IsNullOrEmpty(iosText))
        {
            ios.SetActive(false);
            android.SetActive(true);
            UILabel[] labs = android.GetComponentsInChildren<UILabel>();
            if (labs != null)
            {
                foreach (UILabel lab in labs)
                {
                    lab.text = androidText;
                }
            }

            return android;
        }else
        {
            ios.SetActive(true);
            android.SetActive(false);
            if (ios.GetComponentInChildren<UILabel>() != null)
            {
                ios.GetComponentInChildren<UILabel>().text = iosText;
            }

            return ios;
        }
    }
}
