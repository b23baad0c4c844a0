/// <summary>
/// Attacking is the first value, so it is the default attackMode.
/// </summary>
public enum ZombieAttackMode
{
    Attacking,
    Free,
    Guard,
    Passive,
    Static,
}
