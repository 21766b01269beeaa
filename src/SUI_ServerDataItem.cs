/*
 * One row in the server selection list. init fills the labels from a server data row and the
 * patcher's live status, picks the highlight sprite, and keeps a click callback that onClick hands
 * this item to.
 */
using Dorvimex.Game.Entity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SUI_ServerDataItem : MonoBehaviour {

	public Sprite spriteCurrent;
	public Sprite spriteNonCurrent;
	public Image imgMain;
	public Text txtServerId;
	public Text txtServerName;
	public Text txtServerStatus;

	public ServerDataExcelEntity server;
	public ServerStatus serverStatus = ServerStatus.Closed;
	Action<SUI_ServerDataItem> onClick_callback;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// A null server shows the select-server prompt, always unselected and marked NotActive. A
	/// server missing from the patcher list shows as Closed, and the status label key is built from
	/// the status name, for example "ServerStatus_Maintain".
	/// </summary>
	public void init(ServerDataExcelEntity server,bool isSelected = false, Action<SUI_ServerDataItem> callback = null){
		this.server = server;
		if (server == null) {
			txtServerId.text = string.Empty;
			txtServerName.text = PanelContentExcelManager.GetContentText("Starting_SelectServer");
			isSelected = false;
			serverStatus = ServerStatus.NotActive;
			txtServerStatus.text = string.Empty;
		} else {
			txtServerId.text = server.serverId.ToString ();
			txtServerName.text = server.getName;
			if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey (server.serverId)) {
				serverStatus = DorvimexAssetBundlePatcher_New.Instance.serverList [server.serverId];	
			} else {
				serverStatus = ServerStatus.Closed;
			}
			txtServerStatus.text = PanelContentExcelManager.GetContentText("ServerStatus_"+serverStatus.ToString());
		}

		if (isSelected) {
			imgMain.sprite = spriteCurrent;
		} else {
			imgMain.sprite = spriteNonCurrent;
		}

		// Replaced on every init; a null callback makes clicks do nothing.
		onClick_callback = callback;
	}

	public void onClick(){
		if (onClick_callback != null) {
			onClick_callback (this);	
		}
	}

}
