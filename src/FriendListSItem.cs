/*
 * Fills one player row in the friend list popup and handles its buttons. init copies the player's
 * data into the labels and keeps the player key, the page and the data for the button handlers.
 * The accept, decline, detail and condition-gift buttons send requests whose callbacks refresh a
 * popup tab, open the detail popup or show an alert. The condition-gift callback applies the
 * gained items to the local player data, shows them, records the player as claimed and reloads the
 * invite list.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class FriendListSItem : MonoBehaviour
{
	/// <summary>
	/// The tab the row is on; clickSearchCallback maps it to the add-friend state the detail popup
	/// opens with.
	/// </summary>
	public enum CurrentPage
	{
	    FriendList,
	    AcceptList,
	    InviteList,
	}
    
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text level;
    public UnityEngine.UI.Text playerName;
    public UnityEngine.UI.Text lastFunctionTime;
    public UnityEngine.UI.Text guildName;
    public UnityEngine.UI.Text totalFightPower;
    public UnityEngine.UI.Text guildTitle;
    public UnityEngine.UI.Text totalPowerTitle;
    public UnityEngine.UI.Text lastFunctionTimeTitle;

    public UnityEngine.UI.Text totalStar;

    public UnityEngine.UI.Text getCoopGiftText;

	/// <summary>
	/// Shown only for players who have reached the reward level and whose gift has not been
	/// claimed.
	/// </summary>
	public GameObject getConditionGiftButton;
	public UnityEngine.UI.Text getConditionGiftText;

    /// <summary>
    /// Player key sent by the accept, decline and gift requests.
    /// </summary>
    private int invitedPlayerKey;
    private CurrentPage currentPage;
    private PlayerPartialData playerData;
    private HeroDBEntity leaderHero;

    public void init(PlayerPartialData data, CurrentPage page, HeroDBEntity hero)
    {
        // Cleared first, so a reused row does not keep the previous player's hero when hero is
        // null.
        leaderHero = null;

        icon.sprite = ImageLoader.LoadPlayerIcon(data.picName);
        level.text = data.levelData.level.ToString();
        playerName.text = data.nickName;
        // Optional field; its title is set only when the field exists.
        if(lastFunctionTime != null)
        {
            lastFunctionTime.text = data.playerFunctionTime.ToString();
            lastFunctionTimeTitle.text = PanelContentExcelManager.GetContentText("FriendList_LastUpdateTimeTitle");
        }
        
        guildName.text = data.guildName;
        guildTitle.text = PanelContentExcelManager.GetContentText("FriendList_GuildTitle");
        totalFightPower.text = data.totalHeroFightPower.ToString();
        totalPowerTitle.text = PanelContentExcelManager.GetContentText("FriendList_TotalPowerTitle");

        invitedPlayerKey = data.playerKey;
        currentPage = page;
        playerData = data;

        if(hero != null)
        {
            leaderHero = hero;
        }

		if (getConditionGiftButton != null) {
			// Hidden first, then shown only if the player is at least
			// INVITER_REWARD_CONDITION_LEVEL and not yet in ConditionGiftGotMemberList. For
			// example, an unclaimed player at level 25 against a threshold of 20 shows the button.
			getConditionGiftButton.SetActive(false);
            Debug.Log(GameDefinitions.Instance.INVITER_REWARD_CONDITION_LEVEL);
            if (data.levelData.level >= GameDefinitions.Instance.INVITER_REWARD_CONDITION_LEVEL &&
                !DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList.Contains(data.playerKey))
            {
                getConditionGiftButton.SetActive(true);
            }
		}

		if (getConditionGiftText != null) {
			getConditionGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_GetGiftButton");
		}

        if(totalStar != null)
        {
            // Shows "0" when there are no tokens or no star entry.
            if(data.playerTokens != null && data.playerTokens.ContainsKey(GameDefinitions.Instance.ITEM_STAR_ID))
            {
                totalStar.text = data.playerTokens[GameDefinitions.Instance.ITEM_STAR_ID].quantity.ToString();
            }
            else
            {
                totalStar.text = "0";
            }
        }

        if (getCoopGiftText != null)
        {
            // Claimed coop rewards show in white, unclaimed ones in red.
            if (DataManager.Instance.GetPlayerData.playerDBEntity.CoopGiftGotMemberList.Contains(data.playerKey))
            {
                getCoopGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_AlreadyGetCoopReward");
                getCoopGiftText.color = Color.white;
            }
            else
            {
                getCoopGiftText.text = PanelContentExcelManager.GetContentText("InvitedPlayer_NotGetCoopReward");
                getCoopGiftText.color = Color.red;
            }
        }
    }

    public void onClickAccept()
    {
        // Sends only the key; the reply goes to clickAcceptFriendCallback.
        AcceptFriendClientRequest request = new AcceptFriendClientRequest(null, invitedPlayerKey, clickAcceptFriendCallback);
        request.doGopSendRequest();
    }

	/// <summary>
	/// Receives the server reply to the condition gift request.
	/// </summary>
	public void getConditionGiftCallback(GetConditionGiftResponse response)
	{
        for(int i = 0; i < response.gainItems.Count; i++)
        {
            // Each gained item is applied to the local player data before the popup shows the
            // list.
            GainItemGOP gainGOP = new GainItemGOP(response.gainItems[i]);
            gainGOP.execute(DataManager.Instance.GetPlayerData);
        }
        UI_GetItemPopUp.Instance.Show(response.gainItems);

        // 刪除舊  重讀入本地端
        List<int> gotLsit = new List<int>();
        // Builds a new list from the claimed keys plus this player and assigns it as a whole,
        // replacing the stored list rather than adding to it.
        for (int j = 0; j < DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList.Count; j++)
        {
            gotLsit.Add(DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList[j]);
        }
        gotLsit.Add(invitedPlayerKey);
        DataManager.Instance.GetPlayerData.playerDBEntity.ConditionGiftGotMemberList = gotLsit;
        // Reloads the invite list, which now finds this player in the claimed list.
        UI_FriendListPopUp.Instance.inviteArea.GetComponent<InviteArea>().reGetPlayerList();
	}

    public void onClickDeclineAccept()
    {
        List<int> listInviteds = new List<int>();
        listInviteds.Add(invitedPlayerKey);
        // Wraps the single key in a list, which is the form the decline request takes.
        DeclineFriendClientRequest request = new DeclineFriendClientRequest(null, listInviteds, clickDeclineAccepListCallback);
        request.doGopSendRequest();
    }

    /// <summary>
    /// On success the accept tab is reloaded; otherwise the result code shows as an alert for 1.5
    /// seconds.
    /// </summary>
    public void clickAcceptFriendCallback(AcceptFriendResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_FriendListPopUp.Instance.onClickAcceptListButton();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

    /// <summary>
    /// Reloads the accept tab without reading the response result.
    /// </summary>
    public void clickDeclineAccepListCallback(DeclineFriendResponse response)
    {
        UI_FriendListPopUp.Instance.onClickAcceptListButton();
    }

    /// <summary>
    /// Reloads the friend list tab without reading the response result.
    /// </summary>
    public void clickDeclineFriendCallback(DeclineFriendResponse response)
    {
        UI_FriendListPopUp.Instance.onClickFriendListButton();
    }

    public void onClickDetail()
    {
        // Looks the player up by nickname to get the hero and arena data that the detail popup
        // shows.
        SearchPlayerClientRequest request = new SearchPlayerClientRequest(null, playerData.nickName, clickSearchCallback);
        request.doGopSendRequest();
    }

    public void clickSearchCallback(SearchPlayerResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            AddFriendState state = AddFriendState.None;
            // A page outside the three cases leaves the state as None.
            if(currentPage == CurrentPage.AcceptList)
            {
                state = AddFriendState.AskForAccept;
            }
            else if(currentPage == CurrentPage.FriendList)
            {
                state = AddFriendState.Done;
            }
            else if(currentPage == CurrentPage.InviteList)
            {
                state = AddFriendState.Invite;
            }
            UI_FriendDetailPopUp.Instance.Show(response.player, state, response.hero, null, response.arenaData, response.hyperArenaData);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
    }

	public void onClickGetCondtion()
	{
		// Sends the player key; the reply goes to getConditionGiftCallback.
		GetConditionGiftClientRequest request = new GetConditionGiftClientRequest (invitedPlayerKey, null, getConditionGiftCallback);
		request.doSendRequest ();
	}
}
