/*
 * Guide step that hides the street view for the guide. Half a second after Guide_Enable it hides
 * the enemies and the street UI and shrinks otherObjectRoot to zero scale. Half a second after
 * Guide_Disable it restores all three and destroys this object. Guide_Enable must run first,
 * because the restore uses the scale saved then.
 */
using UnityEngine;
using System.Collections;
public class GuideStreetControler : GuideStoryControler {
    public int guideFinishId;
    Vector3 mDefaultScale;
    public void Guide_Enable(int guideFinishId)
    {
        this.guideFinishId = guideFinishId;
        StartCoroutine("IE_GuideStart");
    }
    public void Guide_Disable()
    {
        StartCoroutine("IE_GuideFinish");
    }
    IEnumerator IE_GuideFinish()
    {
        yield return new WaitForSeconds(0.5f);
        BattleScene.Instance.enemiesRoot.gameObject.SetActive(true);
        BattleScene.Instance.otherObjectRoot.transform.localScale = mDefaultScale;
        BattleUIController.Instance.streetRoot.SetActive(true);
        GameObject.Destroy(this.gameObject);
    }

    IEnumerator IE_GuideStart()
    {
        yield return new WaitForSeconds(0.5f);
        // The scale is captured before zeroing so IE_GuideFinish can put it back.
        mDefaultScale = BattleScene.Instance.otherObjectRoot.transform.localScale;
        BattleScene.Instance.enemiesRoot.gameObject.SetActive(false);
        BattleScene.Instance.otherObjectRoot.transform.localScale = Vector3.zero; 
        BattleUIController.Instance.streetRoot.SetActive(false);
    }
}
