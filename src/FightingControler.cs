/// <summary>
/// 战力：出战主角的综合战力，加上它的武器和上阵队友（及其武器）的战力。
/// </summary>
public static class FightingControler
{
    /// <summary>
    /// Adds the main hero's power to that of each partner whose EquipIndex is not -1, meaning the
    /// partner is on the team. Benched partners add nothing.
    /// </summary>
    public static int GetAllFighting()
    {
        BattleHeroData hero = GameRunningData.Instance.BattleHero;
        int fighting = GetHeroFighting(hero);
        foreach (BattleHeroData partner in GameRunningData.Instance.BattleAllPartners)
        {
            if (partner.EquipIndex != -1)
            {
                fighting += GetHeroFighting(partner);
            }
        }
        return fighting;
    }

    private static int GetHeroFighting(BattleHeroData _hero)
    {
        int fighting = HeroControler.Instance.GetCurFinalOverall(DataManager.GetBaseHeroData(_hero.HeroId));
        foreach (BattleWeapon weapon in _hero.Weapons)
        {
            // Empty slots are either null or have WeaponId 0, and both are skipped; the default
            // hero has one weapon and two null slots.
            if (weapon != null && weapon.WeaponId != 0)
            {
                fighting += WeaponControler.Instance.GetCurDisplayFinalOveall(weapon.WeaponId, true);
            }
        }
        return fighting;
    }
}
