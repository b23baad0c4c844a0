/*
 * Shows one activity-center entry inside a scrollable panel and reacts to clicks on it. InitData
 * must run first. It stores the record, enables the picRoot child named after its sprite, and
 * starts downloading the entry's image into the texture. A later click opens the entry's web page,
 * or, for one fixed Id that has no page, makes a group-join call.
 */
using UnityEngine;

public class ActiveCenterItem : MonoBehaviour
{
    public void InitData(ActiveCenterBean _activeCenterBean)
    {
        this._ActiveCenterBean = _activeCenterBean;
        if (this.picRoot != null)
        {
            this.picRoot.SetChildActive(this._ActiveCenterBean.SpriteName);
        }
        if (this.sprite != null && !string.IsNullOrEmpty(this._ActiveCenterBean.SpriteUrl))
        {
            AsyncImageDownload.CreateSingleton();
            AsyncImageDownload.Instance.SetAsyncImage(this._ActiveCenterBean.SpriteUrl, this.sprite);
        }
    }

    private void OnClick()
    {
        if (this._ActiveCenterBean != null)
        {
            if (!string.IsNullOrEmpty(this._ActiveCenterBean.Url))
            {
                CollectInfoManager.ClickActiveWeb("1");
                ALBERIXManager.sharedInstance.OpenWebView(this._ActiveCenterBean.Url);
            }
            else if (this._ActiveCenterBean.Id == 222)
            {
                CallJavaManager.Instance.joinQQGroup();
            }
        }
    }

    public void ScrollToThis()
    {
        UIPanel panel = Util.GetPanel(base.gameObject);
        if (panel != null)
        {
            // Springs the panel so that this item's x position lands at the panel origin, at
            // strength 6. For example, an item at x=300 moves the panel to x=-300.
            SpringPanel.Begin(panel.cachedGameObject, new Vector3(base.transform.localPosition.x * -1f, 0f, 0f), 6f);
        }
    }

    public ActiveCenterBean _ActiveCenterBean;

    public Transform picRoot;
    public UITexture sprite;
}
