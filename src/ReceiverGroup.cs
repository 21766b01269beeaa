/// <summary>
/// Byte-backed receiver groups: other clients, all clients, or the master client.
/// </summary>
public enum ReceiverGroup : byte
{
	Others,
	All,
	MasterClient
}
