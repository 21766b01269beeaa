/*
 * Shows a daily mission row with its reward items and an optional navigation button. init stores
 * both click callbacks, fills the row through the base class, then rebuilds the reward grid from
 * the record's bonus list. Pressing a reward item shows its tooltip, and releasing it closes every
 * tooltip.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class NewDailySItem : MissionSItemBase
{
	public Button btnNavigation;

	public System.Action<NewDailySItem> onClickCallback;

	public System.Action<NewDailySItem> onClickNavigation;

	private float itemScaleSize = 0.45f;

	public void init(MissionRecordDBEntity missionRecord, System.Action<NewDailySItem> onClickCallback = null, System.Action<NewDailySItem> onClickNavigation = null)
	{
		this.onClickCallback = onClickCallback;
		this.onClickNavigation = onClickNavigation;
		base.init(missionRecord);
		// Runs after base.init because it reads missionRecord, which that call sets.
		showItems();
	}

	private void showItems()
	{
		if (!(itemGrid != null))
		{
			return;
		}
		// Clears earlier rewards so that repeated init calls do not stack items.
		MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
		foreach (ItemDBEntity item in missionRecord.excelData.bonusItemList)
		{
			GameObject gameObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), itemGrid.gameObject, GetType());
			ItemObject component = gameObj.GetComponent<ItemObject>();
			// Each spawned item is shrunk to 0.45 of its prefab size.
			component.transform.localScale = Vector3.one * itemScaleSize;
			component.setItem(item);
			component.setDisplayParameter(true, true, true, true);
			component.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
		}
	}

	public override void displayNotYetFinfish()
	{
		base.displayNotYetFinfish();
		if (btnNavigation != null)
		{
			// Only the not-yet-done state touches the button. It is shown just for rows whose
			// progress type calls for a go button, and the other states leave it as it was.
			DailyAndAchievement_SItem.ProgressPanelType missionProgressType = NavigationHelper.getMissionProgressType(missionRecord);
			if (missionProgressType == DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton)
			{
				btnNavigation.gameObject.SetActive(true);
			}
			else
			{
				btnNavigation.gameObject.SetActive(false);
			}
		}
	}

	public void Onclick()
	{
		if (onClickCallback != null)
		{
			onClickCallback(this);
		}
	}

	public void OnclickNavigation()
	{
		if (onClickNavigation != null)
		{
			onClickNavigation(this);
		}
	}

	public void DropItem_OnPointerDown(ItemObject itemObj)
	{
		RectTransform component = itemObj.GetComponent<RectTransform>();
		NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		content.item = itemObj.item;
		NewToolTip.instance.Show(component, content, new List<ToolTipSide>
		{
			ToolTipSide.Top,
			ToolTipSide.Right,
			ToolTipSide.CenterOfRect,
			ToolTipSide.CenterOfScreen
		});
	}

	public void DropItem_OnPointerUp(ItemObject itemObj)
	{
		NewToolTip.instance.closeAll();
	}
}
