/*
 * Clicking an empty partner slot opens the hero gift for the common partner type.
 */
using UnityEngine;

/// <summary>
/// 空队友位：点击弹出队友礼包
/// </summary>
public class PartnerGiftButton : MonoBehaviour
{
    public void OnClick()
    {
        GiftControler.Instance.ShowHeroGift(ZombieType.CommonPartner);
    }
}
