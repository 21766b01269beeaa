// Stand-in for PUN's RoomInfo, Room, RoomOptions and TypedLobby: rooms held in memory by PhotonNetwork.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Rooms are held in memory, and property changes take effect locally at once.
/// </summary>
public class RoomInfo
{
	protected Hashtable customProperties = new Hashtable();

	public string Name { get; protected set; }

	public Hashtable CustomProperties
	{
		get { return customProperties; }
	}

	public bool IsOpen { get; set; }

	public bool IsVisible { get; set; }

	public byte MaxPlayers { get; set; }

	public virtual int PlayerCount { get; protected set; }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

	internal Room(string roomName, RoomOptions options)
	{
		Name = roomName;
		if (options == null)
		{
			options = new RoomOptions();
		}
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
		MaxPlayers = options.MaxPlayers;
		if (options.CustomRoomProperties != null)
		{
			Merge(customProperties, options.CustomRoomProperties);
		}
		PropertiesListedInLobby = options.CustomRoomPropertiesForLobby;
	}

	public string[] PropertiesListedInLobby { get; private set; }

	public int MasterClientId { get; internal set; }

	public override int PlayerCount
	{
		get { return players.Count; }
	}

	/// <summary>Merges the given properties (a null value removes its key) and tells the scene's scripts.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		// Merges at once and ignores expectedValues and webForward, where in PUN the server
		// applies the change only while the expected values still match.
		Merge(customProperties, propertiesToSet);
		PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", new object[] { propertiesToSet });
	}

	internal static void Merge(Hashtable target, Hashtable addHash)
	{
		foreach (KeyValuePair<object, object> pair in addHash)
		{
			if (pair.Value == null)
			{
				target.Remove(pair.Key);
			}
			else
			{
				target[pair.Key] = pair.Value;
			}
		}
	}

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", Name, IsVisible ? "visible" : "hidden", IsOpen ? "open" : "closed", PlayerCount, MaxPlayers);
	}
}

public class RoomOptions
{
	private bool isVisible = true;
	private bool isOpen = true;

	public bool IsVisible
	{
		get { return isVisible; }
		set { isVisible = value; }
	}

	public bool IsOpen
	{
		get { return isOpen; }
		set { isOpen = value; }
	}

	public byte MaxPlayers;

	public Hashtable CustomRoomProperties;

	public string[] CustomRoomPropertiesForLobby = new string[0];
}

/// <summary>Named only: the in-memory rooms share one lobby.</summary>
public class TypedLobby
{
}
