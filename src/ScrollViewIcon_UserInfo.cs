/*
 * Slot icon that adds level text, an attack-type marker and a character card on top of the base
 * ItemUIShow display. Init runs the base setup, then scans the returned transform's direct
 * children by name. A child named "Level" is filled by UpdateLevel, and one named
 * "AttributeRestraint" shows the child named after the AttackType of the weapon in
 * slotData.ExtraData.
 */
using UnityEngine;

public class ScrollViewIcon_UserInfo : ItemUIShow
{

    public override Transform Init(SlotData s)
    {
        Transform t = base.Init(s);
        for (int i = 0; i < t.childCount; i++)
        {
            Transform trans = t.GetChild(i);
            if (trans.name.Equals("Level"))
            {
                UpdateLevel(trans.GetComponent<UILabel>());
            }
            else if(trans.name.Equals("AttributeRestraint"))
            {
                WeaponData d = DataManager.GetBaseWeaponData(slotData.ExtraData);
                trans.transform.SetChildActive(d.AttackType.ToString());
            }
        }
        return t;
    }

    public void UpdateLevel(UILabel level)
    {
        // Character and Weapon slots show the level of their current max id, passing false or true
        // to GetCurrMaxID; other types leave the label unchanged.
        switch ((Item_Type)slotData.Type)
        {
            case Item_Type.Character:
                level.text = Util.GetLevel(Util.GetCurrMaxID(false, slotData.ExtraData)).ToString();
                break;
            case Item_Type.Weapon:
                level.text = Util.GetLevel(Util.GetCurrMaxID(true, slotData.ExtraData)).ToString();
                break;
        }
    }

    public override void UpdateRoot(Transform root)
    {
        switch ((Item_Type)slotData.Type)
        {
            default:
                base.UpdateRoot(root);
                break;
            // Character slots skip the base content and attach the hero's slot prefab at unit
            // scale, with depth raised by 4 to draw above lower widgets.
            case Item_Type.Character:
                HeroData charaterData = DataManager.GetBaseHeroData(slotData.ExtraData);
                GameObject slotCard = PoolManager.Instance.BorrowResource(charaterData.PrefabSlotIconPath);
                root.AttachChild(slotCard.transform);
                slotCard.transform.localScale = Vector3.one;
                UI2DSprite[] ui2DSprites = slotCard.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite l in ui2DSprites)
                {
                    l.depth += 4;
                }
                break;
        }
    }
}
