/*
 * One entry in a guild dungeon list. SetParameter stores the dungeon record and looks up its
 * campaign stage data for the picture and title. It then shows the player's current quota for that
 * stage against the stage maximum. Clicking the whole entry passes the entry itself to the stored
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class GuildDungeonPanel_SItem : ScrollViewSingleItem
{
	//Inspector 變數
	public Image imgStagePic;
	public Text txtTitle;
	public Image imgMask;
	public Text quotaCurrentText;
	public Text quotaMaxText;
	public Text quotaTitle;

	public Action<GuildDungeonPanel_SItem> onClickCallback = null;

	private GuildDungeonDBEntity m_dungeon;
	public GuildDungeonDBEntity dungeon
	{
		get
		{
			return this.m_dungeon;
		}
	}

	public void SetParameter(GuildDungeonDBEntity _dungeon, Action<GuildDungeonPanel_SItem> onClickCallback = null)
	{
		//Data
		this.m_dungeon = _dungeon;
		var dungeonData = CampaignStageExcelManager.Instance.GetDataByID(_dungeon.dungeonId);

		//callback
		if(onClickCallback != null)
		{
			this.onClickCallback = onClickCallback;
		}

		//UI
		this.imgStagePic.sprite = ImageLoader.LoadStagePic(dungeonData.icon);
		this.txtTitle.text = dungeonData.getName;
		// The current quota comes from the player's campaign quota container for this stage; the
		// maximum comes from the stage data.
		var questData = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(dungeonData, DataManager.Instance.GetPlayerData);
		var curCount = questData.quota;
		this.quotaCurrentText.text = curCount.ToString();
		this.quotaMaxText.text = dungeonData.maximumQuota.ToString();
		this.quotaTitle.text = PanelContentExcelManager.GetContentText("Guild_DungeonQuota");


	}

	public void OnClick_WholeButton()
	{
		if(this.onClickCallback != null)
		{
			this.onClickCallback(this);
		}
	}
}
