/*
 * Shows a cumulative-payment operation: daily chests, each unlocked by paying a required diamond
 * amount that day, plus a final chest stored under key 0 of paymentExtendTable. beforeSetData
 * loads or creates the player's record, picks the next chest from the record's day count, fills
 * the chest views and texts, and rebuilds the daily grid. afterSetData waits one frame and then
 * stretches the panel to fit its description. A claim sends a request for the target chest's day,
 * and a successful reply reruns beforeSetData and shows the gained items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System.Linq;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_XOperationSubPanel_Payment : UI_XOperationSubPanelBase {

    /// <summary>
    /// Both fields are set by beforeSetData and later read by the click and response handlers.
    /// </summary>
    XOperation_Payment_Record record;
    XOperation_Payment targetData;

    public RectTransform aquireArea;

    public GridLayoutGroup gridBonusDaily;

    public Text txtCurrentBonus;
    public Image imgCurrentBonus;
    public ItemObject currentBonus;
    public Text txtCurrentChest;

    public ItemObject finalBonus;
    public Text txtFinalChest;

    protected override void beforeSetData( XOperationBase data ) {
        XOperationStatus status = data.getOperationStatus( DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData );

        //record信息
        if ( DataManager.Instance.GetPlayerData.paymentRecordTable.ContainsKey( data.key ) ) {
            record = DataManager.Instance.GetPlayerData.paymentRecordTable[ data.key ];
        }
        else {
            record = DataFactoryBase.Instance.createXOpPaymentRecord( DataManager.Instance.GetPlayerData, data.key );
        }

        // maxDay is the dayCount of the table's last entry; with entries 0 (final) to 7 it is 7.
        // Once currentDays reaches maxDay the target is the final chest at key 0. Otherwise it is
        // the next day: currentDays 3 targets key 4 and shows "3/7".
        int maxDay = data.paymentExtendTable.Last().Value.dayCount;
        if (record.currentDays >= maxDay) {
            targetData = data.paymentExtendTable[0];
            txtFinalChest.text = maxDay + "/" + maxDay;
        }
        else {
            targetData = data.paymentExtendTable[record.currentDays + 1];
            txtFinalChest.text = record.currentDays + "/" + maxDay;
        }

        //設置targetData的獎勵（每日獎勵）物品！！
        if ( targetData != null && targetData.bonusItems != null && targetData.bonusItems.Count > 0 ) {
            currentBonus.gameObject.SetActive( true );
            currentBonus.setItem( targetData.bonusItems[ 0 ] );
            currentBonus.setDisplayParameter( true, true, true, true );
            currentBonus.setCallback( null, this.DropItem_OnPointerDown, this.DropItem_OnPointerUp );
        }
        else
            currentBonus.gameObject.SetActive( false );

        if ( data.paymentExtendTable.Count > 0 ) {
            finalBonus.gameObject.SetActive( true );
            // The final chest shows key 0's first bonus item and passes onClick_FinalChest as its
            // first callback instead of tooltip handlers.
            finalBonus.setItem( data.paymentExtendTable[ 0 ].bonusItems[ 0 ] );
            finalBonus.setDisplayParameter( true, true, true, true );
            finalBonus.setCallback( onClick_FinalChest, null, null );
        }
        else
            finalBonus.gameObject.SetActive( false );

        //------------專注於當前每日獎勵的描述文字內容、圖片 >>>>>>>>>>>
        if ( record.currentDays >= maxDay + 1 ) {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText( "XO_Payment_FinalChestIsOpen" );
            UI_Utility.ChangeImageMaterial( imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale );
            txtCurrentChest.text = "";
        }
        else if ( record.currentDays == maxDay ) {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText( "XO_Payment_AllChestOpenGoToFinal" );
            UI_Utility.ChangeImageMaterial( imgCurrentBonus, MaterialName.GreyScaleMat_Normal );
            txtCurrentChest.text = "";
        }
        else {
            // A target with dayCount 0 is the final chest and is labelled "FINAL"; other days fill
            // the XO_Payment_DayX template.
            if ( targetData.dayCount == 0 ) {
                txtCurrentChest.text = "FINAL";//最終獎勵
            }
            else
                txtCurrentChest.text = string.Format( PanelContentExcelManager.GetContentText( "XO_Payment_DayX" ), targetData.dayCount );

            if ( record.isBonusGet ) {
                txtCurrentBonus.text = PanelContentExcelManager.GetContentText( "XO_Payment_TodayChestIsOpen" );
                UI_Utility.ChangeImageMaterial( imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale );
            }
            else if ( record.todayPaymentValue < targetData.requireDiamond ) {
                txtCurrentBonus.text = string.Format( PanelContentExcelManager.GetContentText( "XO_Payment_TodayChestRequestNotFill" ), record.todayPaymentValue, targetData.requireDiamond );
                UI_Utility.ChangeImageMaterial( imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale );
            }
            else {
                txtCurrentBonus.text = string.Format( PanelContentExcelManager.GetContentText( "XO_Payment_TodayChestRequestIsFill" ), record.todayPaymentValue, targetData.requireDiamond );
                UI_Utility.ChangeImageMaterial( imgCurrentBonus, MaterialName.GreyScaleMat_Normal );
            }
        }

        // A non-working operation replaces only the bonus text; the material and chest label
        // chosen above stay.
        if ( status != XOperationStatus.Working ) {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText( "XO_Mission_OperationNotWorking" );
        }

        // Old slots are destroyed first, so the rerun after a claim does not stack rows. Each
        // entry except key 0 gets one slot wired to onClick_DailyChest.
        MultiUIPanelBase.DestroyAllChildGameObject( gridBonusDaily.gameObject );
        //初始化每天的条目（*不包含FINAL）
        foreach (KeyValuePair<int, XOperation_Payment> pData in data.paymentExtendTable) {
            if ( pData.Key == 0 )//跳過FINAL獎勵
                continue;
            GameObject itemSlot = UI_PrefabLoader.Load( typeof( XOperationPayment_SItem ).ToString(), gridBonusDaily.gameObject, this.GetType() );
            XOperationPayment_SItem itemSlotScript = itemSlot.GetComponent<XOperationPayment_SItem>();
            itemSlotScript.setData( data, pData.Value, record, this.onClick_DailyChest );
        }
    }

    protected override void afterSetData( XOperationBase data ) {
        CoroutineRunner.Instance.StartCoroutine( afterSetData_WaitOneFrame( data ) );
    }

    /// <summary>
    /// After the frame, the panel height plus the description height gives the distance aquireArea
    /// is moved down, and aquireArea's height is then added. With 300, 120 and 80, aquireArea sits
    /// at y -420 and the panel becomes 500 high.
    /// </summary>
    IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {//等一帧渲染！
        yield return null;

        //计算并调整整个表格的高度
        Vector2 txtDesc_RectTransform = txtDesc.GetComponent<RectTransform>().sizeDelta;
        float descHeight = txtDesc_RectTransform.y;

        Vector2 rectTransform_RectTransform = rectTransform.sizeDelta;
        float newHeight = rectTransform_RectTransform.y + descHeight;

        aquireArea.localPosition = new Vector3( aquireArea.localPosition.x, -1.0f * newHeight, aquireArea.localPosition.z );
        newHeight += aquireArea.sizeDelta.y;

        rectTransform.sizeDelta = new Vector2( rectTransform.sizeDelta.x, newHeight );
    }

    public void onClick_FinalChest( ItemObject itemObject ) {
        UI_XOperation_PaymentDetail_PopUp.Instance.Show( txtFinalChest.text, data.paymentExtendTable[ 0 ], PanelContentExcelManager.GetContentText( "XO_Payment_ClickFinalChest" ) );
    }

    public void onClick_AquireBonus() {
        // The request names targetData.dayCount, so it claims the chest chosen by the most recent
        // beforeSetData.
        XOpAquirePaymentClientRequest req = new XOpAquirePaymentClientRequest( data.key, targetData.dayCount, this.afterAquireBonus );
        req.doGopSendRequest();
    }

    void afterAquireBonus( XOpAquirePaymentBonusResponse response ) {
        if ( response.resultCode.IsGeneralSuccsess() ) {
            // Rerunning beforeSetData refreshes the record-driven views and grid; the pop-up then
            // lists the items of the entry keyed by the response's aqurieDays.
            beforeSetData( data );
            UI_GetItemPopUp.Instance.Show( data.paymentExtendTable[ response.aqurieDays ].bonusItems );//顶部提示资源更新
        }
    }

    public void onClick_DailyChest( XOperationPayment_SItem sitem ) {
        // The slot's own day label becomes the header, and the chest's requireDiamond fills the
        // description template.
        UI_XOperation_PaymentDetail_PopUp.Instance.Show( sitem.txtDayCount.text, sitem.paymentData, string.Format( PanelContentExcelManager.GetContentText( "XO_Payment_ClickDailyChest" ), sitem.paymentData.requireDiamond ) );
    }

    public void DropItem_OnPointerDown( ItemObject itemObj ) {
        RectTransform itemObjRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        // Tooltip sides are passed in this order: right, left, centre of the item, centre of the
        // screen.
        NewToolTip.instance.Show( itemObjRectTransform, content, new List<ToolTipSide> { ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen } );
    }
    public void DropItem_OnPointerUp( ItemObject itemObj ) {
        NewToolTip.instance.closeAll();
    }
}
