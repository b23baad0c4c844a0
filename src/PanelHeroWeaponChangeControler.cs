/// <summary>
/// 更换武器面板：给英雄或伙伴换上一把未装备的武器
/// </summary>
public class PanelHeroWeaponChangeControler : BaseWin
{
    public void RefreshEquipeWeapon(WeaponData _weaponData)
    {
        throw new System.NotImplementedException("issue 7");
    }
}
