/*
 * Drives one day tab of the tutorial mission pop-up, where each day is a sub-operation. init
 * stores the operation and callback, then runs setData, setLock and setReminder in that order,
 * because setReminder reads the isLock value that setLock produces. setReminder also rebuilds
 * missionRecords from the operation's mission list and the player's record table. The pop-up later
 * groups those records into category tabs.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TMissionDayButton : MonoBehaviour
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
    /// This image is optional. When it is not assigned, setLock leaves isLock untouched, so the
    /// button keeps its previous lock state, which is false by default.
    /// </summary>
    public Image imgLock;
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
    /// 點擊按鈕自定義函示，傳回此按鈕本體
    /// </summary>
    public Action<TMissionDayButton> onClickCallback;
    /// <summary>
    /// 此按鈕是否是被鎖住的(日期不合格or遊戲活動時間不合乎)
    /// </summary>
    public bool isLock;
    /// <summary>
    /// 本按鈕填包含的所有任務紀錄，提供小紅驚嘆號使用
    /// </summary>
    public List<MissionRecordDBEntity> missionRecords = new List<MissionRecordDBEntity>();

    public void init(XOperationBase xopBase, Action<TMissionDayButton> onClickCallback)
    {
        this.xopBase = xopBase;
        this.onClickCallback = onClickCallback;
        setData();
        setLock();
        setReminder();
    }
    public void setData()
    {
        if (this.txtTilte != null)
        {
            // strName is shown as is, with no localization lookup here.
            this.txtTilte.text = this.xopBase.strName;
        }
    }
    public void setLock()
    {
        if (this.imgLock != null)
        {
            // The status is evaluated at the player data's synchronizedNowTime.
            XOperationStatus operationStatus = this.xopBase.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
            // The day is unlocked only when the operation is enabled and its status is Working; an
            // enabled operation in any other status stays locked.
            this.isLock = ! (this.xopBase.isEnable && operationStatus == XOperationStatus.Working );
            this.imgLock.gameObject.SetActive(this.isLock);
        }
    }
    public void setReminder()
    {
        // All record collection sits inside this check, so without a reminder object
        // missionRecords is never rebuilt.
        if (this.objReminder != null)
        {
            // A locked day hides its reminder and skips the rebuild, so missionRecords keeps
            // whatever the last unlocked pass collected.
            if (this.isLock == true)
            {
                this.objReminder.SetActive(false);
            }
            else
            {
                this.objReminder.SetActive(false);
                // The list is replaced with a new one rather than cleared, so a list reference
                // obtained earlier is not emptied.
                this.missionRecords = new List<MissionRecordDBEntity>();
                foreach (var xOpMiss in this.xopBase.missionExtendList)
                {
                    // Missions with no entry in the player's recordTable are left out of
                    // missionRecords and cannot raise the reminder.
                    if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(xOpMiss.missionId) == true)
                    {
                        MissionRecordDBEntity record = DataManager.Instance.GetPlayerData.missionController.recordTable[xOpMiss.missionId];
                        this.missionRecords.Add(record);
                        // Once the reminder is on, progress checks stop, but the loop continues so
                        // missionRecords still receives every matching record.
                        if (this.objReminder.activeSelf == false)
                        {
                            if (record.isFinished == false)
                            {
                                Dorvimex.Core.DataStructures.DorvimexTuple<int, int> pro = record.getCurrentProgress(DataManager.Instance.GetPlayerData);
                                // An unfinished record whose item1 has reached item2, such as
                                // (3,3), lights the reminder.
                                if (pro.item1 >= pro.item2)
                                {
                                    this.objReminder.SetActive(true);
                                }
                            }
                        }
                    }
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
        if(sprHighlight != null && sprNormal != null)
        {
            this.imgWholeButton.sprite = isSelect ? sprHighlight : sprNormal;
            
        }
    }
    public void onClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
