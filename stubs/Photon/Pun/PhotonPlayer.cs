// Stand-in for PUN's PhotonPlayer: a player of the in-memory room, with its nickname and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
	private string m_nickName = string.Empty;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		m_nickName = name;
		CustomProperties = new Hashtable();
	}

	public int ID { get; internal set; }

	public bool IsLocal { get; private set; }

	public Hashtable CustomProperties { get; internal set; }

	public string NickName
	{
		get { return m_nickName; }
		set { m_nickName = value; }
	}

	public bool IsMasterClient
	{
		get { return PhotonNetwork.room != null && PhotonNetwork.room.MasterClientId == ID; }
	}

	/// <summary>Merges the given properties (a null value removes its key) and tells the scene's scripts.</summary>
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null)
		{
			return;
		}
		Room.Merge(CustomProperties, propertiesToSet);
		if (PhotonNetwork.inRoom)
		{
			PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
		}
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", ID, NickName);
	}
}
