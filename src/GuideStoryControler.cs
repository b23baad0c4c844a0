/*
 * Guide step component that listens for GUIDE_SKIP while enabled. A skip clears mAutoNextGuide, so
 * ShowGuideOver stops forwarding to the open GuideUIControler. OnClick reveals a Skip child whose
 * button calls SkipGuide on that controller.
 */
using UnityEngine;
using Broadcast;

public class GuideStoryControler : MonoBehaviour {
    protected bool mAutoNextGuide;

    public void ShowGuideOver()
    {
        if (mAutoNextGuide)
        {
            (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).ShowGuideOver();
        }
    }
    public void OnEnable()
    {
        // Each enable turns auto-advance back on, so a skip lasts only until the object is
        // disabled and enabled again.
        mAutoNextGuide = true;

        BroadcastMsg.Instance.AddListener(MSG_HUD.GUIDE_SKIP.ToString(), SetGuideSkip);
    }
    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GUIDE_SKIP.ToString(), SetGuideSkip);
    }
    #region guideback
    void SetGuideSkip()
    {
        mAutoNextGuide = false;
    }

    public void OnClick()
    {
        Transform skip = this.transform.FindChild("Skip");
        if (skip!=null)
        {
            skip.gameObject.SetActive(true);
            // Clearing first keeps repeated clicks from stacking SkipGuide handlers.
            skip.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Add(skip.GetComponent<UIButton>().onClick,
                delegate() {
                    (HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin as GuideUIControler).SkipGuide();
                });
         }
    }
    #endregion
}
