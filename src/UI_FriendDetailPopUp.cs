/*
 * Popup showing another player's profile, leader hero and arena defence teams. `Show` stores the
 * inputs and calls `base.Show`; `OnShow` then runs `RenewData` to fill the UI from those stored
 * fields. `state` decides what the main button does: add or decline a friend, kick a guild member,
 * or hide itself. Guild actions open a yes/no popup first, and their callbacks refresh the guild
 * panel. `Instance` is set in `Awake`, cleared in `OnDestroy`, and otherwise looked up through
 * `UI_MainUIManager`.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using System.Linq;

public class UI_FriendDetailPopUp : MultiUIPopUpPanel
{
	private static UI_FriendDetailPopUp m_instance;
	private PlayerPartialData playerData;
	private AddFriendState state;
	private HeroDBEntity leaderHero;
	/// <summary>
	/// The guild member list cell this popup was opened from. When it is non-null, guild mode shows
	/// the kick, give-master and change-rank buttons. A successful kick destroys this cell.
	/// </summary>
	private GuildMember guildMemberButton;
	private PlayerArenaData arenaData;
	private PlayerArenaData hyperArenaData;

	/// <summary>
	/// Fixed slot pools. `RenewData` fills the first slots with defence team entries in enumeration
	/// order and hides the rest; for example, 5 slots and 3 defenders leave 2 hidden.
	/// </summary>
	public List<TeamArrangePanel_SItem> arenaItemList = new List<TeamArrangePanel_SItem>();
	public List<RealHeroObject> hyperArenaItemList = new List<RealHeroObject>();

	public static UI_FriendDetailPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FriendDetailPopUp>();
			}
			return m_instance;
		}
	}

	public RealHeroObject heroObject;
	public Image playerIcon;
	public Text level, playerName, addFriendButtonText, guildName, totalPower, lastUpdateTime;

	public GameObject addButton, arenaTeamArea, hyperArenaTeamArea, arenaNoDataObj, hyperArenaNoDataObj;

	public GameObject giveMasterButton, changeRankButton;

	void Awake ()
	{		
		m_instance = this;
	}

	void OnDestroy ()
	{		
		m_instance = null;
	}

	public override void Initialize ()
	{
		base.Initialize ();
	}

	public override void RenewData ()
	{
		// Every field read here is set by `Show`, so `playerData` must be non-null before the
		// popup is shown.
		playerIcon.sprite = ImageLoader.LoadPlayerIcon (playerData.picName);
		if (leaderHero != null) {
			heroObject.setData (leaderHero);
		} else {
			// Without a leader hero, a placeholder hero is shown (id 1, rank 1, star 1, exp 0).
			HeroDBEntity data = new HeroDBEntity ();
			data.heroId = 1;
			data.exp = 0;
			data.rank = 1;
			data.star = 1;
			heroObject.setData (data);
		}
		level.text = playerData.levelData.level.ToString ();
		playerName.text = playerData.nickName;

		guildName.text = playerData.guildName;
		totalPower.text = playerData.totalHeroFightPower.ToString ();
		lastUpdateTime.text = playerData.playerFunctionTime.ToString ();
		// Button visibility is reset to its defaults before the state check, so buttons turned on
		// for one player do not carry over to the next.
		addButton.SetActive (true);
		giveMasterButton.SetActive (false);
		changeRankButton.SetActive (false);

		if (state == AddFriendState.None) {
			addFriendButtonText.text = PanelContentExcelManager.GetContentText ("FriendDetail_AddFriend");
		} else if (state == AddFriendState.AskForAccept) {
			addFriendButtonText.text = PanelContentExcelManager.GetContentText ("FriendDetail_WaitForAccept");
		} else if (state == AddFriendState.Done) {
			addFriendButtonText.text = PanelContentExcelManager.GetContentText ("FriendList_DeclineFriend");
		} else if (state == AddFriendState.Invite) {
			addButton.SetActive (false);
		} else if (state == AddFriendState.Guild) {
			// Each button's `UI_GuildCheck` gets the local player's guild position and the
			// target's position to decide if the action is available.
			if (guildMemberButton != null) {
				addFriendButtonText.text = PanelContentExcelManager.GetContentText ("Guild_Mfun_KickGuild");
				giveMasterButton.SetActive (true);
				changeRankButton.SetActive (true);
				giveMasterButton.GetComponent<UI_GuildCheck> ().checkAvalible (DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition,  guildMemberButton.playerPData.guildPosition);
				changeRankButton.GetComponent<UI_GuildCheck> ().checkAvalible (DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition,  guildMemberButton.playerPData.guildPosition);
				addButton.GetComponent<UI_GuildCheck> ().checkAvalible (DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition,  guildMemberButton.playerPData.guildPosition);
			}
		} else if (state == AddFriendState.Other) {
			addButton.SetActive (false);
		}
		if (arenaData != null) {
			arenaTeamArea.SetActive (true);
			arenaNoDataObj.SetActive (false);
			for (int i = 0; i < arenaItemList.Count; i++) {
				if (arenaData.arenaDefendTeam.Count > i) {
					// `ElementAt(i)` walks the collection from its start on every index, taking
					// the entry's key as the hero to show.
					arenaItemList [i].SetInformation (arenaData.arenaDefendTeam.ElementAt (i).Key, TeamArrangePanel_SItem.ShowType.Common, null);
					arenaItemList [i].gameObject.SetActive (true);
				} else {
					arenaItemList [i].gameObject.SetActive (false);
				}
			}
		} else {
			arenaTeamArea.SetActive (false);
			arenaNoDataObj.SetActive (true);
		}
		if (hyperArenaData != null) {
			hyperArenaTeamArea.SetActive (true);
			hyperArenaNoDataObj.SetActive (false);
			for (int i = 0; i < hyperArenaItemList.Count; i++) {
				if (hyperArenaData.arenaDefendTeam.Count > i) {
					hyperArenaItemList [i].setData (hyperArenaData.arenaDefendTeam.ElementAt (i).Key);
					hyperArenaItemList [i].gameObject.SetActive (true);
				} else {
					hyperArenaItemList [i].gameObject.SetActive (false);
				}
			}
		} else {
			hyperArenaTeamArea.SetActive (false);
			hyperArenaNoDataObj.SetActive (true);
		}
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		RenewData ();
	}

	protected override void OnHide ()
	{
		base.OnHide ();
	}

	public void BlackBackground_OnClick ()
	{
		Hide (true);
	}

	/// <summary>
	/// The arena arguments are optional; passing null shows the matching no-data object instead of
	/// a team.
	/// </summary>
	public void Show (PlayerPartialData data, AddFriendState detailType, HeroDBEntity hero, GuildMember gMem = null, PlayerArenaData arenaData = null, PlayerArenaData hyperArenaData = null)
	{
		playerData = data;
		state = detailType;
		leaderHero = hero;
		guildMemberButton = gMem;
		this.arenaData = arenaData;
		this.hyperArenaData = hyperArenaData;
		base.Show (true);
	}

	public void onClickAddFriendButton ()
	{
		// `Done` sends a decline for this player and `None` or `AskForAccept` sends a friend
		// request; both hide the popup first. `Guild` asks for confirmation before kicking, while
		// `Invite` and `Other` do nothing.
		if (state == AddFriendState.Done) {
			Hide (true);
			List<int> requestList = new List<int> ();
			requestList.Add (playerData.playerKey);
			DeclineFriendClientRequest request = new DeclineFriendClientRequest (null, requestList, clickDeclineAccepListCallback);
			request.doGopSendRequest ();   
		} else if (state == AddFriendState.AskForAccept || state == AddFriendState.None) {
			Hide (true);
			AddFriendClientRequest request = new AddFriendClientRequest (null, playerData.playerKey, clickAddFriendCallback);
			request.doGopSendRequest ();
		} else if (state == AddFriendState.Guild) {
			string text = PanelContentExcelManager.GetContentText ("Guild_Mfun_KickGuildConfirm");
			text = string.Format (text, playerData.nickName);
			UI_YesOrNoPopUp.Instance.Show (UI_YesOrNoPopUp.ShowType.YesOrNo, () => {
				onClick_Kick_Confirm ();
				UI_YesOrNoPopUp.Instance.Hide (true);
			}, () => {
				UI_YesOrNoPopUp.Instance.Hide (true);
			}, text, string.Empty);
		} 
	}

	private void onClick_Kick_Confirm ()
	{
		// On success, the member cell is removed, the locally cached member count drops by one,
		// guild member data is fetched again, and the popup closes. On failure, only the alert
		// shows and the popup stays open.
		KickMemberClientRequest request = new KickMemberClientRequest (playerData.playerKey, null, (KickMemberResponse response) => {
			TextAlertSystem.Instance.Show (response.resultCode, 1.5f);
			if (response.resultCode.IsGeneralSuccsess ()) {
				if (guildMemberButton != null) {
					UI_PrefabLoader.DestroyGameObject (guildMemberButton.gameObject);
				}
				DataManager.Instance.GetPlayerData.guildContainer.guildData.currentMembers -= 1;
				UI_Guild_NewPanel.Instance.GetMemberData ();
				Hide (true);
			}
		});
		request.doSendRequest ();
	}

	public void clickAddFriendCallback (AddFriendResponse response)
	{
		if (response.result == GameOPResultCode.Success) {
			TextAlertSystem.Instance.Show (response.result, 1.5f);
		} else {
			TextAlertSystem.Instance.Show (response.result, 1.5f);
		}
		// Both result branches show the same alert. Afterwards, whichever friend list page is open
		// is reloaded so it reflects the request.
		if (UI_FriendListPopUp.Instance.page == UI_FriendListPopUp.currentPage.AcceptList) {
			UI_FriendListPopUp.Instance.onClickAcceptListButton ();
		} else if (UI_FriendListPopUp.Instance.page == UI_FriendListPopUp.currentPage.FriendList) {
			UI_FriendListPopUp.Instance.onClickFriendListButton ();
		}
		Hide (true);
	}

	public void onClickWhisper ()
	{	
		UI_ChatSystemPopUp.Instance.Show (true);
		// The chat popup is opened first, then switched to a whisper tab for this player.
		UI_ChatSystemPopUp.Instance.ShowWhisperTab (playerData);
	}

	public void clickDeclineAccepListCallback (DeclineFriendResponse response)
	{
		// Success only flags the friend list for a reset without an alert; failure shows the
		// result code.
		if (response.result.IsGeneralSuccsess ()) {
			UI_FriendListPopUp.Instance.setResetFlag ();
		} else {
			TextAlertSystem.Instance.Show (response.result, 1.5f);
		}	
	}

	public void onClick_GiveMaster ()
	{
		string text = PanelContentExcelManager.GetContentText ("Guild_Mfun_GiveMasterConfirm");
		text = string.Format (text, playerData.nickName);
		UI_YesOrNoPopUp.Instance.Show (UI_YesOrNoPopUp.ShowType.YesOrNo, () => {
			onClick_GiveMaster_Confirm ();
			UI_YesOrNoPopUp.Instance.Hide (true);
		}, () => {
			UI_YesOrNoPopUp.Instance.Hide (true);
		}, text, string.Empty);
	}

	private void onClick_GiveMaster_Confirm ()
	{
		int key = playerData.playerKey;
		// The target key is copied before the request is built, and the lambda uses that copy. A
		// successful transfer reloads the guild member data.
		TransferGuildMasterClientRequest request = new TransferGuildMasterClientRequest (key, null, (TransferGuildMasterResponse response) => {
			TextAlertSystem.Instance.Show (response.resultCode, 1.5f);
			if (response.resultCode.IsGeneralSuccsess ()) {
				UI_Guild_NewPanel.Instance.GetMemberData ();
			}
		});
		request.doSendRequest ();
	}

	public void onClick_ChangeRank ()
	{
		// Reads `guildMemberButton` without a null check, so it relies on the change-rank button
		// being active only when that cell was passed to `Show`. Elder becomes Member and Member
		// becomes Elder; any other position shows an alert and stops.
		GuildPositionType origType = guildMemberButton.playerPData.guildPosition;
		GuildPositionType nextType = origType;
		if (origType == GuildPositionType.Elder) {
			nextType = GuildPositionType.Member;
		} else if (origType == GuildPositionType.Member) {
			nextType = GuildPositionType.Elder;
		} else {
			TextAlertSystem.Instance.Show (GameOPResultCode.NotAllowThisActionByGuildPosition, 1.5f);
			UI_YesOrNoPopUp.Instance.Hide (true);
			return;
		}
		// The text key is built from the enum name; for example, Member gives
		// "Guild_Position_Member". The confirm text then gets the nickname as its first argument
		// and this position name as its second.
		string text = PanelContentExcelManager.GetContentText ("Guild_Position_" + nextType.ToString ());
		string leftText = PanelContentExcelManager.GetContentText ("Guild_Mfun_ChangeRankConfirm");
		leftText = string.Format (leftText, playerData.nickName, text);
		UI_YesOrNoPopUp.Instance.Show (UI_YesOrNoPopUp.ShowType.YesOrNo, () => {
			onClick_ChangeRank_Confirm (nextType);
			UI_YesOrNoPopUp.Instance.Hide (true);
		}, () => {
			UI_YesOrNoPopUp.Instance.Hide (true);
		}, leftText, string.Empty);
	}

	private void onClick_ChangeRank_Confirm (GuildPositionType nextPos)
	{
		ChangeLevelClientRequest request = new ChangeLevelClientRequest (playerData.playerKey, nextPos, null, (ChangeLevelOfGuildMemberResponse response) => {
			TextAlertSystem.Instance.Show (response.resultCode, 1.5f);
			// On success, the cached position on the cell is updated before `RenewData` runs, so
			// the guild buttons are rechecked against the new rank; the list cell then refreshes
			// itself.
			if (response.resultCode.IsGeneralSuccsess () && guildMemberButton != null) {
				guildMemberButton.playerPData.guildPosition = nextPos;
				RenewData ();
				guildMemberButton.refreshData ();
			}
		});
		request.doSendRequest ();
	}
}
