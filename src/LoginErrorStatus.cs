/// <summary>
/// Login outcomes: None when there is no error, otherwise failure or timeout.
/// </summary>
public enum LoginErrorStatus
{
	None,
	LoginFail,
	LoginTimeout
}
