/// <summary>
/// Server kinds to connect to: master, game or name server.
/// </summary>
public enum ServerConnection
{
	MasterServer,
	GameServer,
	NameServer
}
