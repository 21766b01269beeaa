/*
 * Popup listing the selectable servers. OnShow rebuilds the grid each time it opens, with items
 * sorted by descending id and the current server highlighted. Clicking an item saves its id in the
 * client cache and closes the popup, and that id is what the login step later reads.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SUI_ServerSelectionPopup : MultiUIPanelBase {

	static SUI_ServerSelectionPopup m_instance;

	public static SUI_ServerSelectionPopup Instance{
		get{ return m_instance; }
	}

	public SUI_ServerDataItem serverPrefab;
	public GridLayoutGroup grid;

	void Awake(){
		m_instance = this;
	}

	void OnDestroy(){
		m_instance = null;
	}

	// Update is called once per frame
	void Update () {

	}

	override protected void OnShow(){
		base.OnShow ();

		//Clear Grid
		DestroyAllChildGameObject (grid.gameObject);

		// If the cached id matches no server, the first listed server becomes current and is
		// highlighted.
		ServerDataExcelEntity current = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID (DataManager.Instance.clientCacheData.serverId);

		// Comparing y to x sorts in descending order: ids 1, 3, 2 become 3, 2, 1.
		DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList.Sort (delegate(ServerDataExcelEntity x, ServerDataExcelEntity y) {
			return y.serverId.CompareTo(x.serverId);
		});

		foreach (var serverData in DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList) {
			if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey (serverData.serverId)) {
				ServerStatus 	serverStatus = DorvimexAssetBundlePatcher_New.Instance.serverList [serverData.serverId];

				// Servers absent from the patcher list or marked NotActive get no row.
				if (!serverStatus.Equals (ServerStatus.NotActive)) {
					//Fill Grid

					if (current == null) {
						current = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID (serverData.serverId);
					}

					SUI_ServerDataItem item = Instantiate (serverPrefab);
					// Scale is reset after reparenting so rows keep their prefab size inside the
					// grid.
					item.transform.SetParent(grid.transform);
					item.transform.localScale = Vector3.one;

					bool isCurrent = serverData.serverId == current.serverId;

					item.init (serverData, isCurrent, onClick_Server);
				}
			}
		}

	}

	void onClick_Server(SUI_ServerDataItem obj){
		// An item with no server just closes the popup.
		if (obj.server != null) {
			DataManager.Instance.clientCacheData.serverId = obj.server.serverId;
		}
		Hide(true);
	}

	public void onClick_Hide(){
		Hide (true);
	}

}
