/// <summary>
/// Text alert kinds: alert, system message or co-op.
/// </summary>
public enum TextAlertMessageType
{
	Alert,
	SystemMessage,
	Coop
}
