/// <summary>
/// 角色类型，与 HeroData.Type 比较的整数。
/// </summary>
public static class ZombieType
{
    public const int CommonHero = 100;
    public const int CommonPartner = 200;
}
