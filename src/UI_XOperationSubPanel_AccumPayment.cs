/*
 * Shows an accumulated-payment operation as a grid of per-tier items and a claim-all button.
 * beforeSetData looks up the main table entry for the operation and the player's record under the
 * operation key and main id, builds one item per sub entry, then calls refreshData. afterSetData
 * grows the panel a frame later to fit the grid. refreshData reads the record again and passes it
 * to every item, and enables or disables the button from it. After a successful claim, refreshData
 * runs again once the reward popup is confirmed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

public class UI_XOperationSubPanel_AccumPayment : UI_XOperationSubPanelBase
{
    public GridLayoutGroup sitemGrid;

    public Text txtRefreshRule;

    public Button btnGetAll;

    /// <summary>
    /// Set by beforeSetData and read by refreshData and onClick_GetAll; when the lookup fails it
    /// becomes null and onClick_GetAll returns at once.
    /// </summary>
    public AccumPaymentMainExcelEntity mainExcel;
    
    List<XOP_AccumPayment_SItem> sItemList = new List<XOP_AccumPayment_SItem>();

    // Methods =================================================================


    #region UI setData Part
    protected override void beforeSetData(XOperationBase data)
    {
        PlayerData myPlayerData = DataManager.Instance.GetPlayerData;

        if(data == null) { return; }
        if(data.opeationType != XOpeartionType.AccumPayment) { return; }
        if(data.accumPaymentData == null) { return; }        

        // This return and the ones above come before the grid is cleared, so a failed lookup
        // leaves any items from an earlier call in place.
        mainExcel = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(data.accumPaymentData.accumMainId);
        if (mainExcel == null) { return; }

        XOperation_AccumPayment_Record record = null;
        // The record stays null when the player has no entry for this operation key or for this
        // main id, and every item is then given a null record.
        if (myPlayerData.accumPaymentTable.ContainsKey(data.key) &&
            myPlayerData.accumPaymentTable[data.key].ContainsKey(mainExcel.mainId))
        {
            record = myPlayerData.accumPaymentTable[data.key][mainExcel.mainId];
        }

        // 生成Sitem
        MultiUIPanelBase.DestroyAllChildGameObject(sitemGrid.gameObject);
        sItemList.Clear();

        foreach (AccumPaymentSubExcelEntity subExcel in mainExcel.subExcels.Values)
        {
            GameObject itemInstanceObj = UI_PrefabLoader.Load(typeof(XOP_AccumPayment_SItem).ToString(), sitemGrid.gameObject, this.GetType());
            XOP_AccumPayment_SItem sitem = itemInstanceObj.GetComponent<XOP_AccumPayment_SItem>();

            sitem.initData(data, mainExcel, record, subExcel);

            sItemList.Add(sitem);
        }

        refreshData();
    }

    protected override void afterSetData(XOperationBase data)
    {
        // 調整大小
        // as there is text in the panel which need times for gc and update so need to wait for one frame
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        yield return null;

        // Waiting a frame lets the grid's layout size settle. The grid height is added to the
        // current height rather than replacing it: a 300-high panel with a 420-high grid becomes
        // 720.
        this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, this.rectTransform.sizeDelta.y + this.sitemGrid.GetComponent<RectTransform>().sizeDelta.y);
    }
    #endregion

    public void refreshData()
    {
        PlayerData myPlayerData = DataManager.Instance.GetPlayerData;

        // reset data
        XOperation_AccumPayment_Record record = null;
        if (myPlayerData.accumPaymentTable.ContainsKey(data.key) &&
            myPlayerData.accumPaymentTable[data.key].ContainsKey(mainExcel.mainId))
        {
            record = myPlayerData.accumPaymentTable[data.key][mainExcel.mainId];
        }

        // onClick_GetAll
        if (record == null)
        {
            btnGetAll.interactable = false;
        }
        else
        {
            // Claiming is allowed only while tiers remain: aquireSubId 2 with maxBonusShouldGet 4
            // enables the button, while 4 and 4 disables it.
            if(record.aquireSubId < record.maxBonusShouldGet)
            {
                btnGetAll.interactable = true;
            }
            else
            {
                btnGetAll.interactable = false;
            }
        }

        // reset sItemList
        foreach (XOP_AccumPayment_SItem sitem in sItemList)
        {
            sitem.reset(record);
        }
    }
    
    public void onClick_GetAll()
    {
        if (data == null) { return; }
        if (mainExcel == null) { return; }

        XOpAquireAccumPayment_ClientRequest accumGopsReq = new XOpAquireAccumPayment_ClientRequest(data.key, mainExcel.mainId, (response) =>
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                string title = PanelContentExcelManager.GetContentText("DailyConfirm_Title");
                UI_ConfirmOnlyPopUp.Instance.Show(
                    title, response.gainItems,
                    () =>
                    {
                        // Runs only after the player closes the popup, so resources and items are
                        // redrawn then rather than when the response arrives.
                        UI_MainUIManager.Instance.RenewResourcesPanelAction();
                        refreshData();
                    }); ;
            }
            else
            {
                TextAlertSystem.Instance.Show(response.resultCode);
            }
        });

        accumGopsReq.doGopSendRequest();
    }
}
