/*
 * Shows the guild roster. Show clears the remembered row and rebuilds the grid from the cached
 * member list. Only entries at Member position or above are kept, ordered by position and then
 * exp, both descending. Clicking another player's row remembers that row and searches the player
 * by nickname, and the callback opens the detail popup in guild mode with that row attached.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class UI_GuildMembersPanel : MultiUIPanelBase {

	private static UI_GuildMembersPanel m_instance;
	#region UI
	

	public GridLayoutGroup memberGrid;

	#endregion

	private GuildMember currentGMem;

	#region getInstance & Awake & OnDestroy
	
	/// <summary>
	/// Unlike the popups there is no lookup fallback: this stays null until Awake has run.
	/// </summary>
	public static UI_GuildMembersPanel Instance
	{
		get
		{ 
			return m_instance; 
		}
	}
	
	public void Awake()
	{
		m_instance = this;
	}
	
	private void OnDestroy()
	{
		m_instance = null;
	}
	#endregion
	
	public override void Show(bool playAnimation = true){
		// Cleared so the detail popup is never handed a row from an earlier showing.
		currentGMem = null;
		ShowMemeberList();
		this.gameObject.SetActive(true);
	}
	
	public override void Hide(bool playAnimation = true){
		this.gameObject.SetActive(false);
	}

	#region show List

	public void ShowMemeberList(){

		// * Destroy gameObj
		MultiUIPanelBase.DestroyAllChildGameObject(memberGrid.gameObject);

		// * 先不顯示 等級過低的
		List<PlayerPartialData> allMem = DataManager.Instance.GetPlayerData.guildContainer.guildMemberList;
		List<PlayerPartialData> memList = new List<PlayerPartialData>();
		foreach(var member in allMem){
			// Entries whose position value is below Member, compared by enum order, are left out
			// of the roster.
			if(member.guildPosition >= GuildPositionType.Member){
				memList.Add(member);
			}
		}
		// * 排序
		memList.Sort((x,y)=>{
			if(x.guildPosition != y.guildPosition){
				return -1 * x.guildPosition.CompareTo(y.guildPosition);
			}else{
				return -1 * x.exp.CompareTo(y.exp);
			}
		});
		foreach(var mem in memList){
			GameObject memObj = UI_PrefabLoader.Load(PrefabName.GuildMember, this.memberGrid.gameObject,this.GetType());
			GuildMember gMem = memObj.GetComponent<GuildMember>();
			// Both the full click and the function click go to the same search handler; the
			// allow-join slot is null.
			gMem.init(mem,this.onClick_Member_Full,this.onClick_Member_Function,null);
		}
	}

	private void onClick_Member_Full(GuildMember gMem){
		// * Get global info
		if(gMem.playerPData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey){
			// Each click overwrites this row, so the callback attaches whichever row was clicked
			// last when the response arrives.
			currentGMem = gMem;
			// * Search player
			SearchPlayerClientRequest request = new SearchPlayerClientRequest(null,gMem.playerPData.nickName,clickSearchCallback);
			request.doGopSendRequest();
		}
	}

	private void onClick_Member_Function(GuildMember gMem){
		onClick_Member_Full(gMem);
	}

	public void clickSearchCallback(SearchPlayerResponse response){
		if(response.result.IsGeneralSuccsess()){
			UI_FriendDetailPopUp.Instance.Show(response.player, Dorvimex.Game.Utilities.AddFriendState.Guild, response.hero,currentGMem,response.arenaData,response.hyperArenaData);
		}else{
			TextAlertSystem.Instance.Show(response.result,1.5f);
		}
	}

	#endregion
}
