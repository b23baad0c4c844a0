/// <summary>
/// 物品类型；数值与数据表、服务器（邮件附件、转盘、兑换码）共用。
/// </summary>
public enum Item_Type
{
    None = -1,
    Gold = 0,
    Gem = 1,
    WeaponFragment = 2,
    CharacterFragment = 3,
    Experience = 4,
    Lottery = 5,
    Character = 6,
    /// <summary>
    /// Hero and Character share the value 6, so the two names refer to the same item type.
    /// </summary>
    Hero = 6,
    Weapon = 7,
    VIP = 8,
    VipWeaponBuff = 9,
    VipWeaponOwn = 10,
    EndlessGold = 11,
    HardLevel = 12,
    Entity = 13,
    Upgrade = 14,
}
