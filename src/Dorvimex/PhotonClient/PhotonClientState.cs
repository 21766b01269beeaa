/*
 * Byte-sized connection states whose values rise with each stage, from NotConnected 0 to LoggedIn
 * 60, with FailToConnect at 255.
 */
namespace Dorvimex.PhotonClient
{
	public enum PhotonClientState : byte
	{
		NotConnected,
		TryToConnect = 5,
		Connecting = 10,
		Connected = 20,
		VersionChecking = 30,
		VersionChecked = 40,
		Logging = 50,
		LoggedIn = 60,
		FailToConnect = byte.MaxValue
	}
}
