/// <summary>
/// Log detail levels, rising from errors only to full output.
/// </summary>
public enum PhotonLogLevel
{
	ErrorsOnly,
	Informational,
	Full
}
