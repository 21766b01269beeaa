/*
 * Drives one category tab in the tutorial mission pop-up. init stores the owning operation, the
 * group id, the group's mission records and a click callback, then fills the localized title and
 * the red reminder. The reminder lights when any unfinished record has reached its target, and
 * setSelection swaps the highlight look. onClick hands the button itself back to the callback
 * owner.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.XOperation;
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TMissionCategoryButton : MonoBehaviour
{
    /// <summary>
    /// 圖片為整顆按鈕的sprite
    /// </summary>
    public Image imgWholeButton;
    /// <summary>
    /// 圖片為highlight變化的sprite
    /// </summary>
    public Image imgHighlight;
    /// <summary>
    /// 小紅驚嘆號
    /// </summary>
    public GameObject objReminder;
    /// <summary>
    /// 分類名稱
    /// </summary>
    public Text txtTilte;
    /// <summary>
    /// Highlight時的sprite
    /// </summary>
    public Sprite sprHighlight;
    /// <summary>
    /// Normal時的sprite
    /// </summary>
    public Sprite sprNormal;
    /// <summary>
    /// 目前引用的xOperation
    /// </summary>
    public XOperationBase xopBase;
    /// <summary>
    /// 此按鈕歸屬的任務群組
    /// </summary>
    public int groupId;
    /// <summary>
    /// 點擊按鈕自定義函示，傳回此按鈕本體
    /// </summary>
    public Action<TMissionCategoryButton> onClickCallback;
    /// <summary>
    /// 本按鈕的所有任務
    /// </summary>
    public List<MissionRecordDBEntity> records;

    /// <summary>
    /// Fields must be stored before setData and setReminder run, because both read them. records
    /// keeps the caller's list instance, so sorting that list elsewhere also reorders this button's
    /// records.
    /// </summary>
    public void init(XOperationBase xopBase, int groupId, List<MissionRecordDBEntity> records, Action<TMissionCategoryButton> onClickCallback)
    {
        this.xopBase = xopBase;
        this.groupId = groupId;
        this.onClickCallback = onClickCallback;
        this.records = records;
        setData();
        setReminder();
    }
    public void setData()
    {
        if (txtTilte != null)
        {
            // The title comes from the group-name localization category, with groupId as the text
            // key; for example, groupId 3 looks up the key "3".
            txtTilte.text = Localizer.GetLocalization(MissionExcelEntity.s_MissionGroupNameCategory, groupId.ToString());
        }
    }
    public void setReminder()
    {
        // The reminder is hidden first so a refresh clears it once every mission is claimed. The
        // loop stops at the first claimable record.
        this.objReminder.SetActive(false);
        foreach (var record in records)
        {
            if (record.isFinished == false)
            {
                DorvimexTuple<int, int> pro = record.getCurrentProgress(DataManager.Instance.GetPlayerData);
                // A record counts when item1 has reached item2: (5,5) or (6,5) lights the
                // reminder, while (4,5) does not. Finished records are skipped.
                if (pro.item1 >= pro.item2)
                {
                    this.objReminder.SetActive(true);
                    return;
                }
            }
        }
    }
    public void setSelection(bool isSelect)
    {
        if (imgHighlight != null)
        {
            imgHighlight.gameObject.SetActive(isSelect);
        }
        // The sprite swap needs both sprites assigned; if either is missing, only the highlight
        // image toggles.
        if (sprHighlight != null && sprNormal != null)
        {
            this.imgWholeButton.sprite = isSelect ? sprHighlight : sprNormal;

        }
    }
    public void onClick()
    {
        if (onClickCallback != null)
        {
            // The callback receives this button, so one handler can serve every tab.
            onClickCallback(this);
        }
    }
}
