/// <summary>
/// Popup kinds starting at 1, so the default value 0 matches no named member.
/// </summary>
public enum XOP_PopupType
{
	Gift = 1,
	Others
}
