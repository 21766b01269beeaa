/*
 * Shows the player's own invite code, the players they have invited, and a table of invite
 * rewards, and lets them enter someone else's code once. `init` caches the player data and asks
 * the server for the invited-player list. Every list response goes through `clickInvitedResponse`,
 * which rebuilds the invited cells, then runs `RenewData`, then closes the code popup. That order
 * is required because `RenewData` reads `invitedList.Count`. Entering a code sends a request; its
 * handler records the inviter key and then asks for the list again, so the screen refreshes along
 * the same path.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using UnityEngine.UI;

public class InviteArea : MonoBehaviour
{
	public GameObject insertPopup, insertButtonObj;
	public Transform invitedPlayerArea;
	/// <summary>
	/// Set only in `init`. `Update` skips its check while this is null, and `RenewData` needs it
	/// set.
	/// </summary>
	private PlayerData pd;
	public List<Action>		ac;
	/// <summary>
	/// Holds one spawned cell per invited player. It stays null until the first list response
	/// arrives.
	/// </summary>
	private List<GameObject> invitedList;
	public InputField		insertedCode;

	public Text	selfCode, insertButton, inviteCodeTitle, invitePopUpTitle, invitedPlayerTitle, invitePopUpInputField;
	/// <summary>
	/// Alternate background colours for reward rows. The first row gets `oddColor`, the second
	/// `evenColor`, and so on.
	/// </summary>
	public Color		oddColor = Color.white,
						evenColor = Color.cyan;

	public GameObject rewardArea;
	private List<GameObject> rewardList = new List<GameObject>();
	public GameObject noInviteObj;

	public void init ()
	{
		pd = DataManager.Instance.GetPlayerData;

		// The response is routed to `clickInvitedResponse`, which builds the invited list and then
		// refreshes the rest of the panel.
		GetPlayerListClientRequest req = new GetPlayerListClientRequest (null, GetPlayerListType.InviteFromGiftCode, clickInvitedResponse);
		req.doGopSendRequest (true);
	
	}

	public void RenewData ()
	{
		ac = new List<Action> ();

		selfCode.text = pd.playerDBEntity.getInviteCode ();
		// Shows the invited count against the number of gift table entries; for example, 3 invited
		// players and 10 entries give "...: 3/10".
		invitedPlayerTitle.text = 
			PanelContentExcelManager.GetContentText ("Invite_InvitedAmount") + " : " +
			invitedList.Count.ToString () + "/" + InviteGiftExcelManager.Instance.GetList.Count;
		insertButton.text = PanelContentExcelManager.GetContentText ("Invite_InsertButtonText");
		inviteCodeTitle.text = PanelContentExcelManager.GetContentText ("Invite_InviteCodeTitle");

		// The insert button stays hidden once an inviter key is stored locally, so a code can only
		// be entered while none is recorded.
		if (DataManager.Instance.GetPlayerData.playerDBEntity.inviterKey != null) {
			insertButtonObj.SetActive (false);
		} else {
			insertButtonObj.SetActive (true);
		}

		List<List<InviteGiftExcelEntity>> group = InviteGiftExcelManager.Instance.getGroup ();
		// Old reward rows are handed to `ListTool.resetList` before rebuilding, so repeated
		// refreshes do not stack rows. Each group from `getGroup` becomes one row.
		ListTool.resetList (rewardList);
		bool isOdd = true;
		for (int i = 0; i < group.Count; i++) {
			GameObject cell = UI_PrefabLoader.Load (PrefabName.InviteRewardSItem, rewardArea, this.GetType ());
			Color c = isOdd ? oddColor : evenColor;
			cell.GetComponent <InviteRewardSItem> ().setData (group [i], c);
			rewardList.Add (cell);
			isOdd = !isOdd;
		}
	}

	public void setUpInvitedArea (GetPlayerListResponse response)
	{
		// Previous cells are passed to `ListTool.resetList` before a fresh list replaces them. A
		// null player list leaves the new list empty, which turns on `noInviteObj`.
		if (invitedList != null) {
			ListTool.resetList (invitedList);
		}
		invitedList = new List<GameObject> ();
		if (response.playerListWithLeader != null) {
			foreach (var v in response.playerListWithLeader) {
				GameObject go = UI_PrefabLoader.Load (PrefabName.InvitedListSItem, invitedPlayerArea.gameObject, this.GetType ());
				// Each entry's key and value are passed to the cell in `InviteList` mode.
				go.GetComponent <FriendListSItem> ().init (v.Key, FriendListSItem.CurrentPage.InviteList, v.Value);
				invitedList.Add (go);
			}
		} 

		noInviteObj.SetActive (invitedList.Count == 0);
	}

	public void resetPopups ()
	{
	
		insertPopup.SetActive (false);
	}

	public void reGetPlayerList ()
	{
		GetPlayerListClientRequest req = new GetPlayerListClientRequest (null, GetPlayerListType.InviteFromGiftCode, clickInvitedResponse);
		req.doGopSendRequest (true);
	}

	// MARK : Response
	public void clickInvitedResponse (GetPlayerListResponse response)
	{
		setUpInvitedArea (response);
		RenewData ();
		resetPopups ();
	}

	// MARK : Action
	public void onClickCancelPopup ()
	{
		resetPopups ();
	}

	public void onClickInsert ()
	{
		resetPopups ();
		insertPopup.SetActive (true);
	}

	public void onClickInsertConfirm ()
	{
		// The typed code is sent as-is, and the result arrives in `insertResponse`.
		AccessInviteCodeClientRequest req = new AccessInviteCodeClientRequest (insertedCode.text, null, insertResponse);
		req.doGopSendRequest ();
	}

	public void insertResponse (AcceptInviterCodeResponse response)
	{
		// On success, the single gift item is shown and the inviter key is saved locally, which
		// `RenewData` later uses to hide the insert button. The alert, resource refresh and list
		// re-request run for any result.
		if (response.result.IsGeneralSuccsess ()) {
			List<ItemDBEntity> list = new List<ItemDBEntity> ();
			list.Add (response.giftItem);
			UI_GetItemPopUp.Instance.Show (list, string.Empty);
			DataManager.Instance.GetPlayerData.playerDBEntity.inviterKey = response.inviterKey;
		} 
		TextAlertSystem.Instance.Show (response.result, 1.5f);
		UI_MainUIManager.Instance.RenewResourcesPanelAction ();
		resetPopups ();
		reGetPlayerList ();
	}

	public void onClick_CopyToClipboard ()
	{
		UniClipboard.SetText (this.selfCode.text);
		TextAlertSystem.Instance.Show (GameOPResultCode.Success, 1.5f);
	}

	void Update ()
	{
		// Runs every frame but only writes the text when it differs from the stored invite code.
		if (selfCode != null) {
			if (pd != null) {
				if (selfCode.text != pd.playerDBEntity.getInviteCode ()) {
					selfCode.text = pd.playerDBEntity.getInviteCode ();
				}
			}
		}
	}
}
