// Stand-in for PUN's PhotonView: a view id with its owner, and RPCs called by reflection on the
// components of the view's GameObject. All players of the in-memory room are in this process, so an
// RPC runs here whenever its targets include the local player (All*, MasterClient on the master,
// the local player), at once.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
	private static readonly Dictionary<int, PhotonView> s_views = new Dictionary<int, PhotonView>();

	private int m_viewID;

	public int viewID
	{
		get { return m_viewID; }
		set
		{
			PhotonView registered;
			if (m_viewID != 0 && s_views.TryGetValue(m_viewID, out registered) && registered == this)
			{
				s_views.Remove(m_viewID);
			}
			m_viewID = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
			if (value != 0)
			{
				s_views[value] = this;
			}
		}
	}

	/// <summary>0 for a scene view, which the master client controls.</summary>
	public int ownerId { get; set; }

	public bool isSceneView
	{
		get { return ownerId == 0; }
	}

	public PhotonPlayer owner
	{
		get { return PhotonNetwork.FindPlayer(isSceneView && PhotonNetwork.room != null ? PhotonNetwork.room.MasterClientId : ownerId); }
	}

	/// <summary>Out of a room every view is the local player's, as in PUN's offline mode.</summary>
	public bool isMine
	{
		get
		{
			if (!PhotonNetwork.inRoom)
			{
				return true;
			}
			return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient);
		}
	}

	public static PhotonView Find(int viewID)
	{
		PhotonView view;
		if (s_views.TryGetValue(viewID, out view) && view != null)
		{
			return view;
		}
		return null;
	}

	internal static void ClearOwnedBy(int playerId)
	{
		List<int> ids = new List<int>();
		foreach (KeyValuePair<int, PhotonView> pair in s_views)
		{
			if (pair.Value == null || pair.Value.ownerId == playerId)
			{
				ids.Add(pair.Key);
			}
		}
		foreach (int id in ids)
		{
			s_views.Remove(id);
		}
	}

	protected void OnDestroy()
	{
		PhotonView registered;
		if (m_viewID != 0 && s_views.TryGetValue(m_viewID, out registered) && registered == this)
		{
			s_views.Remove(m_viewID);
		}
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		bool reachesLocal;
		switch (target)
		{
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				reachesLocal = false;
				break;
			case PhotonTargets.MasterClient:
				reachesLocal = PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom;
				break;
			default:
				reachesLocal = true;
				break;
		}
		if (reachesLocal)
		{
			ExecuteRpc(methodName, parameters);
		}
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (targetPlayer != null && targetPlayer.IsLocal)
		{
			ExecuteRpc(methodName, parameters);
		}
	}

	/// <summary>Calls the [PunRPC] method of that name on each component of this GameObject that has one.</summary>
	private void ExecuteRpc(string methodName, object[] parameters)
	{
		if (parameters == null)
		{
			parameters = new object[0];
		}
		bool found = false;
		foreach (UnityEngine.MonoBehaviour behaviour in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true))
				{
					continue;
				}
				if (method.GetParameters().Length != parameters.Length)
				{
					continue;
				}
				found = true;
				method.Invoke(behaviour, parameters);
				break;
			}
		}
		if (!found)
		{
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [PunRPC] taking " + parameters.Length + " parameters.");
		}
	}
}
