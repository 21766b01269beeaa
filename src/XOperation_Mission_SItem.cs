/*
 * Shows one mission of an operation event on top of MissionSItemBase. initXOpMission first
 * localizes the texts and stores the callbacks. It then takes the player's record for the mission,
 * or a new empty one when none exists, and decides from that record whether the go button appears.
 * Finally it hands the record to the inherited init and rebuilds the reward icons at the given
 * scale. The go and reward buttons hand this row to their callbacks. Pressing a reward icon shows
 * an item tooltip, and releasing it closes all tooltips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class XOperation_Mission_SItem : MissionSItemBase
{
    public MissionExcelEntity missionExcel;
    public XOperationBase xOperationBase;
    public GameOPResultCode resultCode;

    public Action<XOperation_Mission_SItem> goToButtonCallback;
    public Action<XOperation_Mission_SItem> getRewardButtonCallback;

    public Button btnGOTO;

    /// <summary>
    /// Multiplies each reward icon's scale in showItems. A value of 1 keeps the prefab size.
    /// </summary>
    private float itemScaleSize = 1f;

    public void initXOpMission(MissionExcelEntity missionExcel, XOperationBase xOperationBase, float itemScaleSize, Action<XOperation_Mission_SItem> goToButtonCallback,Action<XOperation_Mission_SItem> getRewardButtonCallback)
    {
        LocalizationText.replaceAllTextUnderGameObject(gameObject);

        this.itemScaleSize = itemScaleSize;

        this.missionExcel = missionExcel;
        this.xOperationBase = xOperationBase;
        this.goToButtonCallback = goToButtonCallback;
        this.getRewardButtonCallback = getRewardButtonCallback;
        MissionRecordDBEntity recordDBEntity = null;
        // With no stored record, a new record holding only the mission id is used, so a record is
        // always passed on.
        if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(missionExcel.id))
        {
            recordDBEntity = DataManager.Instance.GetPlayerData.missionController.recordTable[missionExcel.id];
        }
        else  // 一個紀錄都沒有。
        {
            recordDBEntity = new MissionRecordDBEntity();
            recordDBEntity.missionId = missionExcel.id;
        }

        if (btnGOTO != null && recordDBEntity != null)
        {
            DailyAndAchievement_SItem.ProgressPanelType eType = NavigationHelper.getMissionProgressType(recordDBEntity);

            // The go button appears only for the ProgressWithGoButton progress type. Any other
            // type hides it, and so does a row without a button reference.
            if (eType == DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton)
            {
                btnGOTO.gameObject.SetActive(true);
            }
            else
            {
                btnGOTO.gameObject.SetActive(false);
            }
        }
        else if (btnGOTO != null)
        {
            btnGOTO.gameObject.SetActive(false);
        }

        // showItems reads the inherited missionRecord, so it runs after init has been given the
        // record.
        init(recordDBEntity);
        showItems();
    }
    /// <summary>
    /// 顯示獎勵道具。
    /// </summary>
    private void showItems()
    {
        if (itemGrid != null)
        {
            // Old icons are destroyed first, so calling initXOpMission again does not duplicate
            // rewards.
            MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
            foreach (var item in missionRecord.excelData.bonusItemList)
            {
                GameObject itemObjectGameObject = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), itemGrid.gameObject, GetType());
                ItemObject itemObject = itemObjectGameObject.GetComponent<ItemObject>();
                // For example, an itemScaleSize of 0.8 draws each icon at 80% of its prefab size.
                itemObject.transform.localScale = Vector3.one * itemScaleSize;
                itemObject.setItem(item);
                itemObject.setDisplayParameter(true, true, true, true);
                itemObject.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
            }
        }
    }

    /// <summary>
    /// 前往按鈕。
    /// </summary>
    public void onClick_X_GoToButton()
    {
        // Does nothing when no go callback was given.
        if (goToButtonCallback != null)
        {
            goToButtonCallback(this);
        }
    }

    /// <summary>
    /// 收獎按鈕。
    /// </summary>
    public void onClick_X_GetRewardButton()
    {
        if (getRewardButtonCallback != null)
        {
            getRewardButtonCallback(this);
        }
    }

    /// <summary>
    /// 滑鼠按下。
    /// </summary>
    /// <param name="itemObj"></param>
    public void DropItem_OnPointerDown(ItemObject itemObj)     // 全部道具顯示用。
    {
        RectTransform currentRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;

        // Tooltip placement is tried above the icon, then right of it, then centred on it, then at
        // screen centre.
        NewToolTip.instance.Show(currentRectTransform, content, new List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    /// <summary>
    /// 滑鼠放開。
    /// </summary>
    /// <param name="itemObj"></param>
    public void DropItem_OnPointerUp(ItemObject itemObj)     // 全部道具顯示用。
    {
        NewToolTip.instance.closeAll();
    }
}
