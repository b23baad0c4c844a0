/// <summary>
/// 武器与僵尸的属性，依次相克：1 克 2，2 克 3，3 克 1（Util.IsAttributeRestraint）。
/// </summary>
public enum AttributeType
{
    Normal = 1,
    Mechanical = 3,
}
