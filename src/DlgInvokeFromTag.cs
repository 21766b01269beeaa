/// <summary>
/// Where a panel was opened from, passed on by name; Normal is the ordinary way in.
/// </summary>
public enum DlgInvokeFromTag
{
    Normal
}
