/*
 * Shows one reward slot: it activates the icon child named after the numeric item type, sets the
 * name, and shows the amount as "x" plus the number.
 */
using UnityEngine;

/// <summary>
/// 显示一个物品：图标（icon 下按物品类型数值命名的子物体）、名字和数量
/// </summary>
public class SimpleItemUI : MonoBehaviour
{
    public Transform icon;
    public UILabel itemName;
    public UILabel amount;

    public void Init(SlotData _slotData)
    {

        // Type is the integer value, so an item of type 3 needs an icon child named "3".
        icon.SetChildActive(_slotData.Type.ToString());

        string name = _slotData.Name;
        // Nameless slots of other types keep an empty label.
        if (string.IsNullOrEmpty(name))
        {
            // 没有名字时，英雄和武器取表里的名字
            if (_slotData.Type == (int)Item_Type.Character)
            {
                name = DataManager.GetBaseHeroData(_slotData.ExtraData).Name;
            }
            else if (_slotData.Type == (int)Item_Type.Weapon)
            {
                name = DataManager.GetBaseWeaponData(_slotData.ExtraData).Name;
            }
        }
        itemName.text = name;

        amount.text = "x" + _slotData.Amount.ToString();
    }
}
