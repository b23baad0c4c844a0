/// <summary>
/// Enum with a single member, DEV, whose value is 0.
/// </summary>
public enum DB_ENV
{
    DEV,
}
