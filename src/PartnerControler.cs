/*
 * A lazily created singleton that finds, adds and equips partner records kept in
 * GameRunningData.BattleAllPartners. Heroes are matched by original ID, so every level variant of
 * an ID finds the same record. Adding never creates a second record for the same partner. Changing
 * the equip state of a partner that is found ends with a save.
 */
using System.Collections.Generic;

/// <summary>
/// 队友：拥有的队友记在 GameRunningData.BattleAllPartners，EquipIndex 为上阵位置（0、1），-1 为未上阵。
/// </summary>
public class PartnerControler
{
    private static PartnerControler m_pIns = null;
    public static PartnerControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new PartnerControler();
            }
            return m_pIns;
        }
    }

    /// <summary>
    /// 同时上阵的队友数
    /// </summary>
    public const int MaxEquip = 2;

    /// <summary>
    /// 拥有的队友记录（带武器），没有为 null
    /// </summary>
    public BattleHeroData GetPartner(int _heroId)
    {
        foreach (BattleHeroData partner in GameRunningData.Instance.BattleAllPartners)
        {
            if (Util.GetOriginalIDEqual(partner.HeroId, _heroId))
            {
                return partner;
            }
        }
        return null;
    }

    /// <summary>
    /// 新得到的队友，带着自己的武器，不上阵
    /// </summary>
    public void AddNewPartner(int _heroId)
    {
        if (GetPartner(_heroId) != null)
        {
            return;
        }
        HeroData data = DataManager.GetBaseHeroData(_heroId);
        // The record stores the original ID. Slot 0 gets the current max ID of the hero's favorite
        // weapon, slots 1 and 2 start empty, and the partner starts unequipped.
        GameRunningData.Instance.BattleAllPartners.Add(new BattleHeroData
        {
            HeroId = Util.GetOriginalID(_heroId),
            Weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = Util.GetCurrMaxID(true, data.FavoriteWeaponID) }, null, null },
            EquipIndex = -1
        });
    }

    public bool GetPartnerEquip(int _heroId)
    {
        BattleHeroData partner = GetPartner(_heroId);
        return partner != null && partner.EquipIndex != -1;
    }

    /// <summary>
    /// 上阵或下阵；上阵时位置都满了，换下位置0的队友
    /// </summary>
    public void SetPartnerEquip(bool _equip, int _heroId)
    {
        BattleHeroData partner = GetPartner(_heroId);
        if (partner == null)
        {
            return;
        }
        if (!_equip)
        {
            partner.EquipIndex = -1;
        }
        else if (partner.EquipIndex == -1)
        {
            List<int> used = new List<int>();
            foreach (BattleHeroData other in GameRunningData.Instance.BattleAllPartners)
            {
                if (other.EquipIndex != -1)
                {
                    used.Add(other.EquipIndex);
                }
            }
            int index = 0;
            // Finds the lowest free position: with position 0 taken it stops at 1, and with 0 and
            // 1 both taken it reaches 2, which is MaxEquip.
            while (used.Contains(index) && index < MaxEquip)
            {
                index++;
            }
            // When both positions are full, whoever holds position 0 is unequipped and the new
            // partner takes position 0.
            if (index >= MaxEquip)
            {
                index = 0;
                foreach (BattleHeroData other in GameRunningData.Instance.BattleAllPartners)
                {
                    if (other.EquipIndex == 0)
                    {
                        other.EquipIndex = -1;
                    }
                }
            }
            partner.EquipIndex = index;
        }
        // This also runs when a partner that is already equipped is equipped again; nothing else
        // changes in that case.
        GameRunningData.Save();
    }
}
