/*
 * Lists players waiting to join the guild and lets the viewer accept or reject each one. SetData
 * rebuilds the grid from the cached member list, keeping only AwaitForJoin entries, toggling the
 * empty-state object and updating the member count. It runs on Show and again after each
 * successful accept or kick. Clicking another player's row searches them by nickname and opens
 * their detail popup, while the allow/deny callback sends an accept or kick request and then asks
 * the guild panel to refetch members.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_GuildManageJoinPopup : MultiUIPopUpPanel, IBlackGroundOnClick {
	private static UI_GuildManageJoinPopup m_instance;
	public static UI_GuildManageJoinPopup Instance {
		get {
			if(m_instance == null){
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildManageJoinPopup>();
			}
			return m_instance;
		}
	}
	
	#region UI
	public GridLayoutGroup joinGrid;
	public GameObject joinNoMember;
	public Text memCountCurrent;
	#endregion
	
	#region implement abstract methods
	
	void Awake() {
		m_instance = this;
	}
	
	void OnDestroy() {
		m_instance = null;
	}
	
	public override void Show(bool playAnimation) {
		// Rows are built before base.Show so the popup already has its content when it appears.
		SetData();
		base.Show(playAnimation);
	}
	
	protected override void OnShow ()
	{
		base.OnShow();
	}
	#endregion
	
	#region IBlackGroundOnClick implementation
	
	public void BlackBackground_OnClick ()
	{
		this.Hide(true);
	}

	public void SetData(){
		List<PlayerPartialData> guildMems = DataManager.Instance.GetPlayerData.guildContainer.guildMemberList;
		// * Destroy
		MultiUIPanelBase.DestroyAllChildGameObject(this.joinGrid.gameObject);
		List<PlayerPartialData> listForJoin = new List<PlayerPartialData>();
		// A null member list simply yields no rows, which turns on the empty-state object below.
		if(guildMems !=null)foreach(var mem in guildMems){
			if(mem.guildPosition == GuildPositionType.AwaitForJoin){
				listForJoin.Add(mem);
			}
		}
		// * Create
		foreach(var mem in listForJoin){
			GameObject memObj = UI_PrefabLoader.Load(PrefabName.GuildMember, this.joinGrid.gameObject,this.GetType());
			GuildMember gMem = memObj.GetComponent<GuildMember>();
			// The third slot, the function click, is null here; accept and reject both arrive
			// through onClick_AllowJoin.
			gMem.init(mem, this.onClick_Action, null,this.onClick_AllowJoin);
		}

		this.joinNoMember.SetActive(listForJoin.Count <= 0);

		// Shows the current count over the guild maximum: with 12 current members and a maximum of
		// 30 the text reads "12/30".
		this.memCountCurrent.text = DataManager.Instance.GetPlayerData.guildContainer.guildData.currentMembers.ToString()
			+ "/" + GameDefinitions.Instance.MAXIMUM_MEMBERS_OF_GUILD.ToString();
	}

	/// <summary>
	/// Clicking your own row does nothing; for anyone else a nickname search fetches full data,
	/// answered in clickSearchCallback.
	/// </summary>
	public void onClick_Action(GuildMember gMem){
		// * Get global info
		if(gMem.playerPData.playerKey != DataManager.Instance.GetPlayerData.playerDBEntity.playerKey){
			// * Search player
			SearchPlayerClientRequest request = new SearchPlayerClientRequest(null,gMem.playerPData.nickName,clickSearchCallback);
			request.doGopSendRequest();
		}
	}
	
	public void clickSearchCallback(SearchPlayerResponse response){
		if(response.result.IsGeneralSuccsess()){
			// The detail popup opens in the Other friend state with no guild row attached, unlike
			// the roster panel.
			UI_FriendDetailPopUp.Instance.Show(response.player,Dorvimex.Game.Utilities.AddFriendState.Other,response.hero,null,response.arenaData,response.hyperArenaData);
		}else{
			TextAlertSystem.Instance.Show(response.result,1.5f);
		}
	}

	/// <summary>
	/// true sends an accept request for the applicant's player key, false sends a kick request for
	/// the same key. Both show the result code, and on success they ask UI_Guild_NewPanel to
	/// refetch members and then rebuild this list from the cache.
	/// </summary>
	public void onClick_AllowJoin(GuildMember mem,bool allowJoin) {
		if (allowJoin) {
			AcceptForJoinClientRequest request = new AcceptForJoinClientRequest(mem.playerPData.playerKey, null, (response) => {
				TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
				if (response.resultCode.IsGeneralSuccsess()) {
					UI_Guild_NewPanel.Instance.GetMemberData();
					SetData();
				}
			});
			request.doSendRequest();
		} else {
			KickMemberClientRequest request = new KickMemberClientRequest(mem.playerPData.playerKey, null, (response) => {
				TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
				if (response.resultCode.IsGeneralSuccsess()) {
					UI_Guild_NewPanel.Instance.GetMemberData();
					SetData();
				}
			});
			request.doSendRequest();
		}
	}
	#endregion
}
