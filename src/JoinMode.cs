/// <summary>
/// Byte-backed room join modes; Default is 0, so an unset field reads as Default.
/// </summary>
public enum JoinMode : byte
{
	Default,
	CreateIfNotExists,
	JoinOrRejoin,
	RejoinOnly
}
