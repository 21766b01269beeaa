namespace Dorvimex.Game.Client.LoadingSystem
{
	/// <summary>
	/// Names of the loading units that are not tied to one request class.
	/// </summary>
	public enum OPRequestDesc
	{
		Login,
		GetData,
		ConnectToMasterServer,
		JoinRoom
	}
}
