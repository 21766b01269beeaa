// Stand-in for PUN's small types: PunRPC, PhotonTargets, DisconnectCause, PhotonStream,
// PhotonMessageInfo and SceneManagerHelper.
using System;
using UnityEngine.SceneManagement;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}

/// <summary>Values as in PUN (they follow ExitGames.Client.Photon.StatusCode).</summary>
public enum DisconnectCause
{
	DisconnectByServerUserLimit = 1042,
	ExceptionOnConnect = 1023,
	DisconnectByServerTimeout = 1041,
	DisconnectByServerLogic = 1043,
	Exception = 1026,
	InvalidAuthentication = 32767,
	MaxCcuReached = 32757,
	InvalidRegion = 32756,
	SecurityExceptionOnConnect = 1022,
	DisconnectByClientTimeout = 1040,
	InternalReceiveException = 1039,
	AuthenticationTicketExpired = 32753
}

/// <summary>Named by IPunObservable only: the stand-in syncs no observed views.</summary>
public class PhotonStream
{
}

/// <summary>Named by IPunObservable only.</summary>
public struct PhotonMessageInfo
{
}

public class SceneManagerHelper
{
	public static int ActiveSceneBuildIndex
	{
		get { return SceneManager.GetActiveScene().buildIndex; }
	}
}
