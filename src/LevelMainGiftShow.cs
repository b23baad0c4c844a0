/*
 * Shows one recommended hero or weapon on the main level screen after a short delay, and lets the
 * player jump to where it is obtained. OnEnable clears both display roots and the new markers,
 * then starts a coroutine. The coroutine waits 0.6 seconds, picks a gift by stage and chance, and
 * fills the hero or the weapon half of the panel. The pick is kept in mCurShowGift for
 * Invoke_OpenShowGift. OnDisable stops the coroutine.
 */
using UnityEngine;
using System.Collections;

public class LevelMainGiftShow : MonoBehaviour
{
    public Transform heroRoot;
    public Transform weaponRoot;

    public UILabel heroName;
    public UILabel weaponName;

    public Transform infoStar;
    public Transform infoStarBg;
    public Transform infoIsNew;
    public Transform attributeRestraint;

    /// <summary>
    /// Kept so OnDisable can stop this exact coroutine instance.
    /// </summary>
    IEnumerator refreshRoutine = null;

    private GiftData mCurShowGift;

    void OnEnable()
    {
        heroRoot.DestroyAllChild();
        weaponRoot.DestroyAllChild();

        infoIsNew.SetChildActive(string.Empty);

        refreshRoutine = RefreshRecommendShow();
        StartCoroutine(refreshRoutine);
    }

    IEnumerator RefreshRecommendShow(float delayTime = 0.6f)
    {
        yield return new WaitForSeconds(delayTime);

        if (!gameObject.activeInHierarchy)
        {
            yield return null;
        }

        // Stages up to 2 and stage 3 always show the fixed gift entries 5 and 11; later stages
        // roll a random value.
        if (GameRunningData.Instance.CurrLevel <= 2)
        {
            mCurShowGift = DataManager.GiftDatas.GetObject(5);
        }
        else if (GameRunningData.Instance.CurrLevel == 3)
        {
            mCurShowGift = DataManager.GiftDatas.GetObject(11);
        }
        else
        {

            // Random.value lies in [0,1]. Below 0.8 takes a gift from the controller. From 0.8 to
            // 0.9 builds a type 5 gift with ID 59, or 38 on iOS unless ActiveDeclaration is 1. The
            // rest builds ID 38. Example: 0.85 at stage 10 gives ID 59 off iOS.
            float rdm = UnityEngine.Random.value;
            if (rdm < 0.8f)
            {
                mCurShowGift = GiftControler.Instance.ShowAllGift();
            }
            else if (GameRunningData.Instance.CurrLevel >= 2 && rdm < 0.9f)
            {
           

                //当前得到的是武器
                mCurShowGift = new GiftData();
                mCurShowGift.Type = 5;
                mCurShowGift.Gift1ExtraData = 59;
                if (ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS && ALBERIXManager.sharedInstance.ActiveDeclaration != 1)
                {
                    mCurShowGift = new GiftData();
                    mCurShowGift.Type = 5;
                    mCurShowGift.Gift1ExtraData = 38;
                }
            }
            else
            {
                //当前得到的是武器
                mCurShowGift = new GiftData();
                mCurShowGift.Type = 5;
                mCurShowGift.Gift1ExtraData = 38;
            }
        }

        // Type 6 shows a hero, and types 5 and 4 show a weapon; any other type changes nothing
        // more after the clearing done in OnEnable.
        if (mCurShowGift.Type == 6)
        {
            weaponRoot.parent.gameObject.SetActive(false);
            heroRoot.parent.gameObject.SetActive(true);
            HeroData baseHeroData = DataManager.GetBaseHeroData(mCurShowGift.Gift1ExtraData);
            Util.ShowHero(baseHeroData, baseHeroData.FavoriteWeaponID, heroRoot);
            heroName.text = baseHeroData.Name;
            weaponName.text = string.Empty;


            infoIsNew.SetChildActive(mCurShowGift.Gift1ExtraData.ToString());
            infoStarBg.SetChildActiveForStar(baseHeroData.MaxStar);
            // The filled stars come from the highest star the player holds for this hero, while
            // the background row shows the hero's maximum.
            infoStar.SetChildActiveForStar(Util.GetLevel(Util.GetCurMaxStarID(false, baseHeroData.Id)));
            attributeRestraint.SetChildActive(string.Empty);
        }
        else if (mCurShowGift.Type == 5 || mCurShowGift.Type == 4)
        {
            weaponRoot.parent.gameObject.SetActive(true);
            heroRoot.parent.gameObject.SetActive(false);
            //当前得到的是武器
            WeaponData baseWeaponData = DataManager.GetBaseWeaponData(mCurShowGift.Gift1ExtraData);

            // The icon is taken from the pool and re-parented under the cleared weaponRoot, then
            // reset to the local origin and unit scale so it sits in the slot.
            Transform trans = PoolManager.Instance.BorrowResource(baseWeaponData.IconPrefab).transform;

            weaponRoot.DestroyAllChild();

            weaponRoot.AttachChild(trans);

            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            trans.GetComponent<Weapon>().updateUI(baseWeaponData);
           

            foreach (UI2DSprite sp in trans.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises each sprite's depth by 3 so the icon draws above the panel's own widgets.
                sp.depth += 3;
            }

            weaponName.text = baseWeaponData.Name;
            heroName.text = string.Empty;

            infoIsNew.SetChildActive(mCurShowGift.Gift1ExtraData.ToString());
            infoStarBg.SetChildActiveForStar(baseWeaponData.MaxStar);
            infoStar.SetChildActiveForStar(Util.GetLevel(Util.GetCurMaxStarID(true, baseWeaponData.Id)));
            attributeRestraint.SetChildActive(baseWeaponData.AttackType.ToString());
        }
    }

    public void Invoke_OpenShowGift()
    {
        if (mCurShowGift == null) 
        {
            return;
        }

        // Only type 5 gifts act. ID 59 opens the slot panel with the level main screen as the
        // return target, and ID 38 opens the shop fragment. Hero gifts and other IDs do nothing.
        if (mCurShowGift.Type == 5)
        {
            if (mCurShowGift.Gift1ExtraData == 59)
            {
                HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
            }
            else
            {
                if (mCurShowGift.Gift1ExtraData == 38)
                {
                    GameUIControler.m_pIns.InvokeOpenShopFragment();
                }
            }
          
        }
    }

    void OnDisable()
    {
        if (refreshRoutine != null)
        {
            StopCoroutine(refreshRoutine);
        }
    }
}
