/*
 * Gift panel for a weapon reward. The weapon from Gift1ExtraData names slot 1, and after base.Show
 * it sets a pooled weapon icon and the name, attack-type and star children. Its RefreshUI override
 * only forwards to the base broadcast.
 */
using UnityEngine;
using System;

public class WuQiBuyGift : Gift
{
    public override Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null)
    {

        WeaponData _weaponData = DataManager.GetBaseWeaponData(_giftData.Gift1ExtraData);
        // Set on the passed record before base.Show so the Gift1Text label shows the weapon name.
        _giftData.Gift1Text = _weaponData.Name;
       
        Transform _transform = base.Show(_giftData, _sucessCallback, _closeCallback);
        for (int i = 0; i < _transform.childCount; ++i)
        {
            GameObject go = _transform.GetChild(i).gameObject;
            if (go.name.Equals("Weapon"))
            {
                Transform _root = go.transform.FindChild("Root");
                // Clearing Root first leaves one icon per Show.
                _root.transform.DestroyAllChild();
                Transform _weaponInstance = PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
                _root.transform.AttachChild(_weaponInstance, true);
                _weaponInstance.GetComponent<Weapon>().updateUI(_weaponData, null);
                UI2DSprite[] _childUI2DSprites = _weaponInstance.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite item in _childUI2DSprites)
                {
                    // Raising each sprite's depth by 3 draws the icon above nearby widgets; for
                    // example, depth 5 becomes 8.
                    item.depth += 3;
                }
            }
            else if (go.name.Equals("WeaponName"))
            {
                go.transform.SetChildActive(_weaponData.Id.ToString());
            }
            else if (go.name.Equals("AttributeRestraint"))
            {
                // AttributeRestraint selects its child by the weapon's AttackType as text.
                go.transform.SetChildActive(_weaponData.AttackType.ToString());
            }
            else if (go.name.Equals("Star"))
            {
                go.transform.SetChildActiveForStar(_weaponData.DefaultStar);
            }
        }
        return _transform;
    }
    protected override void RefreshUI(GiftData _giftData = null)
    {
        base.RefreshUI(_giftData);
    }
}
