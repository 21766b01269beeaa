/// <summary>
/// Byte-backed lobby types; value 1 is skipped, so SqlLobby is 2 and AsyncRandomLobby is 3.
/// </summary>
public enum LobbyType : byte
{
	Default,
	SqlLobby = 2,
	AsyncRandomLobby = 3
}
