/*
 * Lobby row for a co-op room. Init reads the room's custom properties to fill in the host, stage,
 * level limit, power, energy, player count, entry condition and kick flag, and marks a host who is
 * a friend or guild member. It also rebuilds the drop-item grid with ItemObjects whose press and
 * release open and close a tooltip. Entering the room forwards this row's index through the base
 * click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class CoopRoom_SItem : ScrollViewSingleItem
{
	public Text roomNameText;
    public Text stageNameText;
    public Text lvLimitText;
    public Text playerCountText;
    public Text powerText;
    public Text energyText;
    public Image stageIcon;
	public GameObject conditionArea;
	public Text conditionText;
	public Image conditionIcon;
	public GameObject kickArea;
	public GameObject guildArea;
	public GameObject friendArea;

    //下掉落物
    public GridLayoutGroup dropItemGrid;
	private RoomInfo m_roomInfo;				//For call back!

	public RoomInfo GetRoomInfo
	{
		get
		{
			return m_roomInfo;
		}
	}

    /// <summary>
    /// Each read from CustomProperties is cast to int, string or bool, so the stored value must
    /// have exactly that type or Init throws.
    /// </summary>
    public void Init(RoomInfo roomInfo, int sItemIndex , ScrollViewSingleItem.OnClick sItemOnClick)
	{
		m_roomInfo = roomInfo;
		
		InitializeSItem(sItemIndex, sItemOnClick);
		//簡單的加好友與同公會標籤功能
		List<int> playerListFriend = new List<int> ();
		if (DataManager.Instance.friendList!=null) {
			foreach (PlayerPartialData friend in DataManager.Instance.friendList.Keys) {
				playerListFriend.Add (friend.playerKey);
			}
		}
		List<int> playerListGuild = new List<int> ();
		if (DataManager.Instance.GetPlayerData.guildContainer.guildMemberList!=null) {
			foreach (PlayerPartialData player in DataManager.Instance.GetPlayerData.guildContainer.guildMemberList) {
				playerListGuild.Add (player.playerKey);
			}
		}
		int hostKey = (int)roomInfo.CustomProperties [DorvimexRoomOptions.RoomPropInLobbyName.HostKey.ToString()];
		friendArea.SetActive(playerListFriend.Contains (hostKey));
		guildArea.SetActive (playerListGuild.Contains (hostKey));

		//房間名稱
		string hostName = (string)roomInfo.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.HostName.ToString()];
		string roomNameTemplate = PanelContentExcelManager.GetContentText("RoomName");
		// The template's {0} receives the host name.
		roomNameText.text = string.Format(roomNameTemplate, hostName);

        //關卡名稱
        string stageId = (string)roomInfo.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()];
        CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(stageId);
        stageNameText.text = stage.getName;

		int lvLimit = (int)roomInfo.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()];
		string roomLvLimitTemplate = PanelContentExcelManager.GetContentText("RoomLevelLimit");
		lvLimitText.text = string.Format(roomLvLimitTemplate, lvLimit);

		// Red when the local player is below the room's minimum, e.g. level 9 against a limit of
		// 10.
		if(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level < lvLimit)
		{
			lvLimitText.color = Color.red;
		}
		else
		{
			lvLimitText.color = Color.black;
		}

        //關卡建議戰力
        string powerTemplate = PanelContentExcelManager.GetContentText("RoomPower");
        powerText.text = string.Format(powerTemplate, stage.recommandPower);

        string energyTemplate = PanelContentExcelManager.GetContentText("RoomEnergy");
        // Stages that don't require energy to join show 0.
        int showEnergy = 0;
        if (stage.isCoopJoinNeedEnergy)
        {
            showEnergy = stage.totalEnergy;
        }
        
        energyText.text = string.Format(energyTemplate, showEnergy);

        //玩家人數
        string countTemplate = "{0}/{1}";
        playerCountText.text = string.Format(countTemplate, roomInfo.PlayerCount, roomInfo.MaxPlayers);

        // Red only when the room is full, e.g. 4/4.
        if (roomInfo.PlayerCount == roomInfo.MaxPlayers)
        {
            playerCountText.color = Color.red;
        }
        else
        {
            playerCountText.color = Color.white;
        }
        
        stageIcon.sprite = ImageLoader.LoadStagePic(stage.icon);

        //關卡開啟條件
		conditionArea.SetActive (false);
		// The condition area is reset on every Init and shown only for extra stages with at least
		// one required hero property; the first property picks the icon.
		if (stage.isExtra == true && stage.requireHeroProperties!=null && stage.requireHeroProperties.Count>0 )
        {
			conditionArea.SetActive (true);
			conditionText.text = stage.getConditionText;
			conditionIcon.sprite = ImageLoader.LoadStageConditionIcon (stage.requireHeroProperties[0]);
        }

		kickArea.SetActive ((bool)roomInfo.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.IsKickOn.ToString()]);

        //根據掉落物填入清單  
        MultiUIPanelBase.DestroyAllChildGameObject(dropItemGrid.gameObject);

        List<ItemDBEntity> itemList = stage.displayCoopDropItemsEntity;
        

        for(int i = 0 ; i < itemList.Count ; i++)
        {
            ItemDBEntity item = itemList[i];
            GameObject gbj = UI_PrefabLoader.Load(PrefabName.ItemObject, dropItemGrid.gameObject, GetType());
            ItemObject io = gbj.GetComponent<ItemObject>();
            io.setItem(item);
            io.setDisplayParameter(true, true,true, false);
            // No click handler; press shows the tooltip and release closes it.
            io.setCallback(null ,DropItem_OnPointerDown, DropItem_OnPointerUp);
        }
	}

	public void DropItem_OnPointerDown(ItemObject itemObj)
	{
        //彈出tooltip
		RectTransform rect = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemObj.item;
		// The tooltip is anchored to the pressed item's rect, with the listed sides as placement
		// candidates.
		NewToolTip.instance.Show(rect, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right , ToolTipSide.Left , ToolTipSide.CenterOfRect , ToolTipSide.CenterOfScreen });
	}

	public void DropItem_OnPointerUp(ItemObject itemObj)
	{
		NewToolTip.instance.closeAll();
	}

	public void OnEnterClick()
	{
        // Uses the index and callback passed to InitializeSItem in Init.
        if(m_onClick != null)
            m_onClick(m_Index, gameObject);
    }
}
