/// <summary>
/// Byte-backed matchmaking modes; FillRoom is 0 and is the default.
/// </summary>
public enum MatchmakingMode : byte
{
	FillRoom,
	SerialMatching,
	RandomMatching
}
