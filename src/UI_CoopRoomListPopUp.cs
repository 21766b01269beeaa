/*
 * Lists co-op battle rooms from the Photon lobby under a "Normal" tab and one tab per running
 * extra-campaign chapter that has co-op stages. Show rebuilds the tabs, subscribes to the
 * lobby-joined event, connects to the master server with the first hero of the player's co-op
 * team, and requests the friend list. The room list is drawn only after both the lobby join and
 * the friend-list reply have arrived, in either order; two flags track this. RenewData filters
 * rooms by tab and level, puts friend and guild hosts first, then tops the list up to ten with
 * random open rooms. Joining runs CheckRoom before switching to the room panel, and Hide removes
 * the lobby callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.XOperation;

using System.Linq;
using System.Collections.Generic;


using UnityEngine.UI;


public class UI_CoopRoomListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick  {

	/// <summary>
	/// Set by Awake and cleared in OnDestroy; when null, Instance fetches it from UI_MainUIManager.
	/// </summary>
	private static UI_CoopRoomListPopUp m_instance = null;
	public static UI_CoopRoomListPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomListPopUp>();
			}
			return m_instance;
		}
	}

	private System.Action<HeroDBEntity> callbackFunc = null;

	public GridLayoutGroup grid;
	public GameObject roomNoInputPopUp;
	public InputField roomNoInput;
	public GameObject noRoomTextObj;
	public TabSwitcher tabs;

	/// <summary>
	/// Tab keys in display order: index 0 is "Normal" and the rest are chapter IDs. currentTab
	/// indexes both this list and tabs.ButtonList.
	/// </summary>
	private List<string> tabStringList = new List<string>();
	/// <summary>
	/// Returns an empty string instead of throwing when currentTab is past the end of the list.
	/// </summary>
	public string getCurrentTabString { get{ return (currentTab <tabStringList.Count)?tabStringList[currentTab]:string.Empty; } }
	/// <summary>
	/// Pool of tab GameObjects kept across openings; InitTabs reuses them by index and deactivates
	/// surplus ones rather than destroying them.
	/// </summary>
	private List<GameObject> tabList = new List<GameObject>();

	private int currentTab = 0;

	void Awake()
	{
		m_instance = this;
	}

	/// <summary>
	/// Each flag is set by its own callback. The callback that arrives second redraws the list and
	/// clears both flags, so the list waits for both the lobby and the friend data.
	/// </summary>
	private bool joinFlag = false;
	private bool getFriendFlag = false;


	///////////Show
	public override void Show(bool playAnimation = true){

		//Tab
		InitTabs();
		//Photon
		joinFlag = false;
		// Cleared on every Show so a flag left over from an earlier opening cannot trigger a
		// redraw before this opening's data arrives.
		getFriendFlag = false;

		// Subscribed before connecting so the join event cannot fire unheard; UnregistCallbacks
		// removes it in Hide and OnDestroy.
		CoopPhotonManager.Instance.onJoinedLobbyCallback += OnJoinLobby;

		HeroTeamDBEntity teamEntity = new HeroTeamDBEntity();
		DataManager.Instance.GetPlayerData.getHeroTeam(out teamEntity, HeroTeamType.CoopBattle);
		// The host hero is the first entry of the CoopBattle team's hero list, so that list must
		// hold at least one hero.
		HeroDBEntity hostHero = teamEntity.getHeroList(DataManager.Instance.GetPlayerData, true)[0];
		CoopPhotonManager.Instance.ConnectToMasterServer(DataManager.Instance.GetPlayerData.playerDBEntity.nickname, hostHero, DataManager.Instance.GetPlayerData.playerDBEntity.playerKey);

		//Get FriendList
		GetPlayerListClientRequest getFriendListRequest = new GetPlayerListClientRequest(null, GetPlayerListType.FriendList,
		                                                                                 onGetFriendListReturn);
		getFriendListRequest.doGopSendRequest(true);

		base.Show(playAnimation);

	}


	private void InitTabs()
	{
		tabs.ButtonList.Clear();

		this.tabStringList.Clear();

		this.tabStringList.Add("Normal");

		// A chapter tab is added when the operation is an enabled ExtraCampaign, is Working at the
		// synchronized server time, has campaignExtend, passes its episode unlock check and has at
		// least one stage whose co-op type is not None. The Contains check means two operations
		// aimed at the same chapter produce only one tab.
		foreach (XOperationBase item in XOperationBaseManager.Instance.GetList) {
			if(item.opeationType == XOpeartionType.ExtraCampaign){
				XOperationStatus opStatus = item.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
				if(item.isEnable && opStatus == XOperationStatus.Working && item.campaignExtend != null && !this.tabStringList.Contains(item.campaignExtend.targetChapter)){
					CampaignChapterExcelEntity ccExcel = CampaignChapterExcelManager.Instance.GetDataByID(item.campaignExtend.targetChapter);
					CampaignEpisodeExcelEntity eeExcel = ccExcel.getEpisodeExcelEntity;
					bool valid = UtilitiesFunctions.campaignValidCheck(eeExcel.unlock, DataManager.Instance.GetPlayerData);
					if(valid){
						SortedDictionary<int, CampaignStageExcelEntity> stageDic = CampaignStageExcelManager.Instance.getStagesInOneChapter(ccExcel.ID);
						if(stageDic.Any((s)=>{return s.Value.isAbleToCoop != CampaignCoopType.None;})){
							this.tabStringList.Add(item.campaignExtend.targetChapter);
						}
					}
				}
			}
		}

		//init tabList
		for (int i = 0; i < this.tabStringList.Count; i++) {
			GameObject singleItemObj = null;

			if(tabList.Count > i){
				singleItemObj = tabList[i];
				if(!singleItemObj.activeSelf){
					singleItemObj.SetActive(true);
				}
			}else{
				singleItemObj = UI_PrefabLoader.Load(PrefabName.CoopTab, this.tabs.gameObject, this.GetType());
				tabList.Add(singleItemObj);

				singleItemObj = tabList[i];
			}
			
			singleItemObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
			
			TabButton sitem = singleItemObj.GetComponent<TabButton>();
			// Each button passes its Parameter, the tab key, to onClickTab.
			sitem.OnClickAction = new TabButton.OnClick<string>(onClickTab);
			this.tabs.ButtonList.Add(sitem);
			sitem.Tab_Switcher = this.tabs;
			sitem.Parameter = this.tabStringList[i];
			sitem.setText(GetTabName(this.tabStringList[i]));
		}

		for (int i = this.tabStringList.Count; i < tabList.Count; i++) {
			if(tabList[i].activeSelf){
				tabList[i].SetActive(false);
			}
		}
		// The tab count can shrink between openings when a campaign stops running, so an
		// out-of-range index falls back to the "Normal" tab.
		if(currentTab >= this.tabs.ButtonList.Count){
			currentTab = 0;
		}
		this.tabs.ActiveButton(currentTab);
	}

	private string GetTabName(string tabString)
	{
		if (tabString == "Normal") {
			return PanelContentExcelManager.GetContentText("CoopRoomList_Normal");
		}
		CampaignChapterExcelEntity ccExcel = CampaignChapterExcelManager.Instance.GetDataByID(tabString);
		return (ccExcel != null)?ccExcel.getName:string.Empty;
	}

	public void onClickTab(string name)
	{
		// Maps the clicked key back to its position. Keys are unique because InitTabs skips
		// duplicates.
		this.currentTab = this.tabStringList.IndexOf(name);
		this.RenewData();
	}

	///////////Photon Callback
	public void UnregistCallbacks(){
		CoopPhotonManager.Instance.onJoinedLobbyCallback -= OnJoinLobby;
	}

	void OnDestroy()
	{
		UnregistCallbacks();

		m_instance = null;
	}

	void OnJoinLobby(){
		joinFlag = true;
		if(getFriendFlag == true){
			RenewData();
			resetFlag();
		}
	}

	public void onGetFriendListReturn(GetPlayerListResponse response){
		// Stored on DataManager, where RenewData reads the keys as friend player keys.
		DataManager.Instance.friendList = response.playerListWithLeader;

		getFriendFlag = true;
		if(joinFlag == true){
			RenewData();
			resetFlag();
		}
	}

	private void resetFlag()
	{
		joinFlag = false;
		getFriendFlag = false;
	}

	///////////
	public override void RenewData () {
		base.RenewData();

		// Removes the previous room items before rebuilding the list.
		DestroyAllChildGameObject(grid.gameObject);

		string tab = this.tabStringList[currentTab];

		List<int> friendIDList = new List<int>();
		// The friend list may still be null here; in that case no host counts as a friend.
		if(DataManager.Instance.friendList != null){
			foreach(PlayerPartialData ppd in DataManager.Instance.friendList.Keys){
				friendIDList.Add(ppd.playerKey);
			}
		}

		List<int> guildIDList = new List<int>();
		if(DataManager.Instance.GetPlayerData.guildContainer.guildMemberList != null){
			foreach(PlayerPartialData ppd in DataManager.Instance.GetPlayerData.guildContainer.guildMemberList){
				guildIDList.Add(ppd.playerKey);
			}
		}

		// Each room's StageData lobby property holds a stage ID. The "Normal" tab keeps rooms
		// whose stage is outside the "ExtraCampaign" episode, and a chapter tab keeps only
		// ExtraCampaign rooms of that chapter.
		RoomInfo[] roomList = PhotonNetwork.GetRoomList();
		List<RoomInfo> roomListTyped = new List<RoomInfo>();
		for (int i = 0; i < roomList.Length; i++) {
			string stageId = (string)roomList[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
			CampaignStageExcelEntity stageExcel = CampaignStageExcelManager.Instance.GetDataByID(stageId);
			if(tab == "Normal"){
				if(stageExcel.episodeId != "ExtraCampaign"){
					roomListTyped.Add(roomList[i]);
				}
			}else{
				if(stageExcel.episodeId == "ExtraCampaign"){
					if(stageExcel.chapterId == tab){
						roomListTyped.Add(roomList[i]);
					}
				}
			}
		}

		// First pass: keep rooms whose minimum level is at or below the player's level and whose
		// ViewType bit flags allow friends with a friend host, or guild members with a
		// guild-member host.
		List<RoomInfo> showList = new List<RoomInfo>();
		for (int i = 0; i < roomListTyped.Count; i++) {
			int hostKey = (int)roomListTyped[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.HostKey.ToString()];
			int minLv = (int)roomListTyped[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()];
			DorvimexRoomOptions.ViewType viewType = (DorvimexRoomOptions.ViewType)(int)roomListTyped[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.ViewType.ToString()];
			if(minLv <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level){
				if((viewType & DorvimexRoomOptions.ViewType.Friends) == DorvimexRoomOptions.ViewType.Friends && friendIDList.Contains(hostKey)){
					showList.Add(roomListTyped[i]);
				}else if((viewType & DorvimexRoomOptions.ViewType.Guild) == DorvimexRoomOptions.ViewType.Guild && guildIDList.Contains(hostKey)){
					showList.Add(roomListTyped[i]);
				}
			}
		}

		// Top-up pass: from the remaining rooms flagged Other that the player's level allows, a
		// random set fills the gap. Example: 3 rooms from the first pass give otherCount = 10 - 3
		// = 7. With 10 or more prioritized rooms, no top-up happens and all of them are shown.
		if(showList.Count < defaultShowCount){
			List<RoomInfo> otherList = new List<RoomInfo>();
			for (int i = 0; i < roomListTyped.Count; i++) {
				if(!showList.Contains(roomListTyped[i])){
					int minLv = (int)roomListTyped[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()];
					DorvimexRoomOptions.ViewType viewType = (DorvimexRoomOptions.ViewType)(int)roomListTyped[i].CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.ViewType.ToString()];
					if(minLv <= DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level && (viewType & DorvimexRoomOptions.ViewType.Other) == DorvimexRoomOptions.ViewType.Other){
						otherList.Add(roomListTyped[i]);
					}
				}
			}
			int otherCount = (defaultShowCount - showList.Count);
			showList.AddRange(UtilitiesFunctions.GetRandomCountFromList(otherList, otherCount));
		}

		// Each item receives its position in showList and reports clicks to onClickCallback.
		for (int i = 0; i < showList.Count; i++) {
			GameObject itemObj =  UI_PrefabLoader.Load(PrefabName.CoopRoom_SItem, grid.gameObject, this.GetType());
			CoopRoom_SItem item = itemObj.GetComponent<CoopRoom_SItem>();
			item.Init(showList[i],i,onClickCallback);
		}

		noRoomTextObj.SetActive(showList.Count == 0);
	}

	/// <summary>
	/// Number of rooms the top-up pass aims for.
	/// </summary>
	const int defaultShowCount = 10;

	void onClickCallback(int index, GameObject sitem){
		CoopRoom_SItem coopSitem = sitem.GetComponent<CoopRoom_SItem>();
		JoinRoom(coopSitem.GetRoomInfo.Name);
	}

	void JoinRoom(string roomName)
	{
		// The room is validated against the player's level before the panel is left. On failure
		// the result is shown for 1.5 seconds and the list is rebuilt from the lobby data.
		GameOPResultCode resultCode = CoopPhotonManager.CheckRoom(roomName, DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level);
		if(resultCode.IsGeneralSuccsess()){
			this.Hide(true);
			UI_MainUIManager.Instance.switchPanels(PanelName.CoopRoomPanel, true, roomName:roomName, episodeId:"Normal");
		}else{
			TextAlertSystem.Instance.Show(resultCode, 1.5f);
			RenewData();
		}
	}

	///////////
	public void onClick_Refresh(){
		RenewData();
	}

	////////////////////////// IBlackGround On Click
	public void BlackBackground_OnClick () {
		Hide(true);
	}

	public override void Hide(bool playAnimation = true)
	{
		DestroyAllChildGameObject(grid.gameObject);
		// The callback is only removed while the panel is shown, so repeated Hide calls do not
		// unsubscribe again.
		if (m_isShow)
		{
			UnregistCallbacks();
		}
		base.Hide(playAnimation);
	}

	public void OnCoopButtonClick()
	{
		roomNoInputPopUp.SetActive(true);
	}

	public void OnRoomInputConfirmClick()
	{
		// A typed room number goes through the same JoinRoom check as a clicked room.
		string text = roomNoInput.text;
		roomNoInputPopUp.SetActive(false);

		JoinRoom(text);
	}

	public void OnRoomInputCancelClick()
	{
		roomNoInputPopUp.SetActive(false);
	}

	public void OnInforButtonClick()
	{
		UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.Coop);
	}

	public void OnCreateButtonClick()
	{
		this.Hide(true);
		// The "Normal" tab sends the TUTORIAL_INIT_COOP flag request on first use, then opens the
		// normal episode panel. A chapter tab opens the extra episode panel and then the campaign
		// panel at that chapter.
		if(this.tabStringList[currentTab] == "Normal"){
			string key = "TUTORIAL_INIT_COOP";
			if(!DataManager.Instance.GetPlayerData.hasFlag(key)){
				SetPlayerFlagClientRequest requestCoopTutorial = new SetPlayerFlagClientRequest(key);
				requestCoopTutorial.doGopSendRequest();
			}
			UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Normal, true);
		}else{
			CampaignChapterExcelEntity ccExcel = CampaignChapterExcelManager.Instance.GetDataByID(this.tabStringList[currentTab]);
			CampaignEpisodeExcelEntity eeExcel = ccExcel.getEpisodeExcelEntity;
			UI_MainUIManager.Instance.switchPanels(PanelName.CampaignEpisode_Extra, true);

			UI_MainUIManager.Instance.switchPanels(PanelName.Campaign, true, currentChapter: ccExcel.chapterId, episodeId: ccExcel.episodeId);
		}
		
	}
}
