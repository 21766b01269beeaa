/// <summary>
/// Internal enum of four room join request kinds, from create to join-or-create.
/// </summary>
internal enum JoinType
{
	CreateRoom,
	JoinRoom,
	JoinRandomRoom,
	JoinOrCreateRoom
}
