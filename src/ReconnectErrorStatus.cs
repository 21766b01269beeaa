/// <summary>
/// Reconnect errors: none, file errors, server error, or a game version that is too old.
/// </summary>
public enum ReconnectErrorStatus
{
	None,
	ServerFileError,
	GameVersionFileError,
	ServerError,
	GameVersionTooOld
}
