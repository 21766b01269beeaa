/// <summary>
/// Two attack attributes: NORMAL is 0 and MAGIC is 1.
/// </summary>
public enum AtkAttri
{
    NORMAL, MAGIC
}
