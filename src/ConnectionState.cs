/// <summary>
/// Connection stages; Disconnected is the default 0 and InitializingApplication is 4.
/// </summary>
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
