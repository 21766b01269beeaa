/// <summary>
/// Error kinds: none, initial, version and login.
/// </summary>
public enum SUI_ErrorType
{
	None,
	Initial,
	Version,
	Login
}
