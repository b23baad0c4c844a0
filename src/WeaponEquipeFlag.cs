/// <summary>
/// Values are 0, 1, 2, while GetWeaponEquipState returns -1, 1, 2, so they do not map directly.
/// </summary>
public enum WeaponEquipeFlag
{
    None,
    Equipe,
    PartnerEquipe,
}
