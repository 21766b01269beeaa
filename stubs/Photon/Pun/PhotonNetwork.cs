// Stand-in for PUN's PhotonNetwork: an offline-style network held in memory. Connecting always
// succeeds and joins the lobby; rooms live in a static list that this process shares; the local
// player is the only one in them. Callbacks (OnJoinedLobby, OnJoinedRoom, ...) are queued and sent to
// every MonoBehaviour of the scene from PhotonHandler's Update, as PUN sends them.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	/// <summary>View ids per player: a view id divided by this is its owner's player id.</summary>
	public static readonly int MAX_VIEW_IDS = 1000;

	private static readonly List<Room> s_rooms = new List<Room>();
	private static readonly Queue<KeyValuePair<string, object[]>> s_callbacks = new Queue<KeyValuePair<string, object[]>>();
	private static PhotonPlayer s_player = new PhotonPlayer(true, -1, string.Empty);
	private static int s_lastActorId;
	private static int s_lastUsedViewSubId;
	private static int s_lastUsedViewSubIdStatic;
	private static GameObject s_handler;

	public static bool connected { get; private set; }

	public static bool connectedAndReady
	{
		get { return connected; }
	}

	public static string gameVersion { get; private set; }

	public static float BackgroundTimeout = 60f;

	public static PhotonPlayer player
	{
		get { return s_player; }
	}

	public static Room room { get; private set; }

	public static bool inRoom
	{
		get { return room != null; }
	}

	public static bool isMasterClient
	{
		get { return room != null && room.MasterClientId == s_player.ID; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); }
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		PhotonNetwork.gameVersion = gameVersion;
		connected = true;
		SendMonoMessage("OnConnectedToPhoton");
		SendMonoMessage("OnJoinedLobby");
		return true;
	}

	public static void Disconnect()
	{
		if (!connected)
		{
			return;
		}
		if (room != null)
		{
			LeaveRoom();
		}
		connected = false;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	/// <summary>The visible rooms of the in-memory lobby.</summary>
	public static RoomInfo[] GetRoomList()
	{
		return s_rooms.FindAll(r => r.IsVisible).ToArray();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!connected || room != null)
		{
			Debug.LogError("CreateRoom failed: " + (connected ? "already in a room." : "not connected."));
			return false;
		}
		if (string.IsNullOrEmpty(roomName))
		{
			roomName = Guid.NewGuid().ToString();
		}
		if (s_rooms.Exists(r => r.Name == roomName))
		{
			SendMonoMessage("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
			return true;
		}
		Room created = new Room(roomName, roomOptions);
		s_rooms.Add(created);
		Enter(created);
		created.MasterClientId = s_player.ID;
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null)
		{
			Debug.LogError("JoinRoom failed: " + (connected ? "already in a room." : "not connected."));
			return false;
		}
		Room found = s_rooms.Find(r => r.Name == roomName);
		if (found == null)
		{
			SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
			return true;
		}
		if (!found.IsOpen || (found.MaxPlayers > 0 && found.PlayerCount >= found.MaxPlayers))
		{
			SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { (short)32765, found.IsOpen ? "Game full" : "Game closed" });
			return true;
		}
		Enter(found);
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	/// <summary>Leaves the room and, as PUN does, goes back to the lobby.</summary>
	public static bool LeaveRoom()
	{
		if (room == null)
		{
			return false;
		}
		Room left = room;
		left.players.Remove(s_player);
		if (left.players.Count == 0)
		{
			s_rooms.Remove(left);
		}
		else if (left.MasterClientId == s_player.ID)
		{
			left.MasterClientId = left.players[0].ID;
		}
		room = null;
		PhotonView.ClearOwnedBy(s_player.ID);
		SendMonoMessage("OnLeftRoom");
		if (connected)
		{
			SendMonoMessage("OnJoinedLobby");
		}
		return true;
	}

	/// <summary>Only the master client may remove a player; the removed player leaves the room.</summary>
	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!isMasterClient || room == null || kickPlayer == null || !room.players.Contains(kickPlayer))
		{
			return false;
		}
		if (kickPlayer.IsLocal)
		{
			LeaveRoom();
			return true;
		}
		room.players.Remove(kickPlayer);
		SendMonoMessage("OnPhotonPlayerDisconnected", kickPlayer);
		return true;
	}

	public static int AllocateViewID()
	{
		return AllocateViewID(s_player.ID < 0 ? 0 : s_player.ID, ref s_lastUsedViewSubId);
	}

	public static int AllocateSceneViewID()
	{
		return AllocateViewID(0, ref s_lastUsedViewSubIdStatic);
	}

	private static int AllocateViewID(int ownerId, ref int lastSubId)
	{
		while (true)
		{
			lastSubId = lastSubId % (MAX_VIEW_IDS - 1) + 1;
			int viewId = ownerId * MAX_VIEW_IDS + lastSubId;
			if (PhotonView.Find(viewId) == null)
			{
				return viewId;
			}
		}
	}

	internal static PhotonPlayer FindPlayer(int id)
	{
		if (room == null)
		{
			return id == s_player.ID ? s_player : null;
		}
		return room.players.Find(p => p.ID == id);
	}

	private static void Enter(Room target)
	{
		s_player.ID = ++s_lastActorId;
		target.players.Add(s_player);
		room = target;
	}

	/// <summary>Queues a callback for every MonoBehaviour of the scene (see PhotonHandler).</summary>
	internal static void SendMonoMessage(string methodName, params object[] parameters)
	{
		s_callbacks.Enqueue(new KeyValuePair<string, object[]>(methodName, parameters));
		if (s_handler == null)
		{
			s_handler = new GameObject("PhotonMono");
			s_handler.AddComponent<PhotonHandler>();
			UnityEngine.Object.DontDestroyOnLoad(s_handler);
		}
	}

	/// <summary>Sends the queued callbacks; a method taking one parameter gets them as one object[] when there are several, as in PUN.</summary>
	internal static void DispatchCallbacks()
	{
		while (s_callbacks.Count > 0)
		{
			KeyValuePair<string, object[]> callback = s_callbacks.Dequeue();
			foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				MethodInfo method = behaviour.GetType().GetMethod(callback.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method == null)
				{
					continue;
				}
				object[] args = callback.Value;
				ParameterInfo[] parameters = method.GetParameters();
				if (parameters.Length == 0)
				{
					method.Invoke(behaviour, null);
				}
				else if (args.Length == 1 || parameters.Length == args.Length)
				{
					method.Invoke(behaviour, args);
				}
				else
				{
					method.Invoke(behaviour, new object[] { args });
				}
			}
		}
	}
}

/// <summary>Stand-in for PUN's PhotonHandler: the hidden component whose Update sends PhotonNetwork's callbacks.</summary>
public class PhotonHandler : UnityEngine.MonoBehaviour
{
	protected void Update()
	{
		PhotonNetwork.DispatchCallbacks();
	}
}
