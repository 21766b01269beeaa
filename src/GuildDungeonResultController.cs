/*
 * Fills the guild dungeon result panel from the response stored in DataManager. It shows the
 * historical and new high scores, a title chosen by whether the record was beaten, the earned
 * rewards and the next reward tier. Reward icons are spawned as ItemObject prefabs whose pointer
 * down and up events open and close an item tooltip.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using UnityEngine;
using UnityEngine.UI;

public class GuildDungeonResultController : MonoBehaviour
{	
	#region publicVariable
	public GameObject recordUpdateTitleObj;
	public GameObject recordNotUpdateTitleObj;
	public Text historyHighText;
	public Text newHighText;
	public GameObject rewardParentObj;
	public GameObject nextRewardParentObj;
	public GameObject rewardGrid;
	public GameObject nextRewardGrid;
	public Text nextRewardTitleText;
	public int maxItemCount = 5;
	/// <summary>
	/// Makes Init run once per instance; later calls return immediately without touching the UI.
	/// </summary>
	private bool m_isInit;
	#endregion

	#region utility methods
	public void Init(NormalFightData nfd)
	{
		if(m_isInit)
			return;

		m_isInit = true;

		SetGuildDungeonCheckPointResponse resData = DataManager.Instance.setGuildDungeonCheckPointResponse;

		historyHighText.text = PanelContentExcelManager.GetContentText("Guild_DungeonHistoryHigh") + resData.historyHigh.ToString();
		// A negative newHigh means no score was recorded. For example, historyHigh 10 with newHigh
		// -1 shows the not-recorded text, and since -1 > 10 is false the not-updated title is
		// shown.
		if(resData.newHigh < 0)
			newHighText.text = PanelContentExcelManager.GetContentText("Guild_DungeonNotRecord");
		else
			newHighText.text = PanelContentExcelManager.GetContentText("Guild_DungeonNewHigh") + resData.newHigh.ToString();
		// With historyHigh 10 and newHigh 12, the updated title is activated and a green "new
		// high" suffix is appended.
		if(resData.newHigh > resData.historyHigh)
		{
			recordUpdateTitleObj.SetActive(true);
			recordNotUpdateTitleObj.SetActive(false);
			newHighText.text += "<color=#0F0>" + PanelContentExcelManager.GetContentText("Guild_DungeonNewHighText") + "</color>";
		}
		else
		{
			recordUpdateTitleObj.SetActive(false);
			recordNotUpdateTitleObj.SetActive(true);
		}

		if(resData.bonusItemList != null && resData.bonusItemList.Count > 0)
			InitRewardItems(resData.bonusItemList, rewardGrid);
		else
			rewardParentObj.SetActive(false);

		// The next-reward grid is filled whenever nextBonus exists, without checking whether its
		// item list is empty.
		if(resData.nextBonus != null)
			InitRewardItems(resData.nextBonus.bonusItems, nextRewardGrid);
		else
			nextRewardParentObj.SetActive(false);

		nextRewardTitleText.text = PanelContentExcelManager.GetContentText("Guild_DungeonNextReward");
		// The localized title is used as a format string with the wave range's Start as the first
		// argument, but only when a next bonus exists.
		if(resData.nextBonus != null)
			nextRewardTitleText.text = string.Format(nextRewardTitleText.text, resData.nextBonus.waveRange.Start);

		this.gameObject.SetActive(true);
	}

	private void InitRewardItems(List<ItemDBEntity> itemList, GameObject parent)
	{
		// Old children are destroyed first, so repeated fills do not stack icons.
		MultiUIPanelBase.DestroyAllChildGameObject(parent);
		int currentCnt = 0;

		foreach(ItemDBEntity item in itemList)
		{
			ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, parent, this.GetType()).GetComponent<ItemObject>();
			itemObj.setItem(item);
			itemObj.setDisplayParameter(true, true, true, true);
			itemObj.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
			++currentCnt;
			// The check runs after the increment, so with 7 items and maxItemCount 5 exactly 5
			// icons appear.
			if(currentCnt >= maxItemCount)
				break;
		}
	}

	public void DropItem_OnPointerDown(ItemObject itemObj)
	{
		RectTransform itemRect = itemObj.GetComponent<RectTransform>();
		
		var content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemObj.item;
		// The tooltip is anchored to the pressed item's RectTransform, with this list of sides
		// passed as placement options.
		NewToolTip.instance.Show(itemRect, content, 
			new List<ToolTipSide> {
				ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen}
			);
	}

	public void DropItem_OnPointerUp(ItemObject itemObj)
	{
		NewToolTip.instance.closeAll();
	}
	#endregion
}
