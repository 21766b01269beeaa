/// <summary>
/// UI mode: normal or debugging.
/// </summary>
public enum UI_Mode
{
	Normal,
	Debugging
}
