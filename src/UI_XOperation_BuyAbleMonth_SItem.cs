/*
 * Shows one purchasable periodic gift. It switches between a buy layout and an already-bought
 * layout depending on an XOPBuyPeriodGOP check against the player data. setData stores the gift,
 * operation, entry and the two callbacks, then calls resetData, which is public and can be rerun
 * on its own. The buy and claim buttons only forward this slot to the owner's callbacks, and the
 * callbacks can read the gop built by the last reset.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using System.Linq;

public class UI_XOperation_BuyAbleMonth_SItem : MonoBehaviour {
    public Text txtName;

    public GameObject areaBuyable;
    public ItemObject itemBuyInstant;
    public ItemObject itemBuyPeriod;
    public Text txtBuyTotalTime;
    public ItemObject itemBuyPrice;

    public GameObject areaAlreadyBuy;
    public ItemObject itemAlreadyTotalGain;
    public ItemObject itemAlreadyPeriod;
    public Text txtAlreadyRemainTimes;

    public Button btnObtainItem;
    public Button btnAlreadyObtain;

    public GiftExcelEntity giftExcel;
    public XOperationBase xOperationBase;
    public XOperation_Gift giftEntry;
    public XOPBuyPeriodGOP gop;

    Action<UI_XOperation_BuyAbleMonth_SItem> callback_Buy;
    Action<UI_XOperation_BuyAbleMonth_SItem> callback_Aquire;

    public Image imgBG;
    public Image imgChest;


    public void setData( GiftExcelEntity giftExcel,XOperationBase xOperationBase, XOperation_Gift giftEntry, Action<UI_XOperation_BuyAbleMonth_SItem> callback_Buy, Action<UI_XOperation_BuyAbleMonth_SItem> callback_Aquire) {
        this.giftExcel = giftExcel;
        this.xOperationBase = xOperationBase;
        this.giftEntry = giftEntry;
        this.callback_Buy = callback_Buy;
        this.callback_Aquire = callback_Aquire;

        resetData();
    }

    public void resetData() {
        txtName.text = giftExcel.getName;

        // A new gop is built on every reset, so the check reflects the current player data. Any
        // result other than Success or CannotBuyPeriod leaves both layouts as they were.
        gop = new XOPBuyPeriodGOP( giftExcel.id );
        GameOPResultCode result = gop.check( DataManager.Instance.GetPlayerData );
        if ( result == GameOPResultCode.Success ) {
            areaBuyable.SetActive( true );
            areaAlreadyBuy.SetActive( false );

            // First() throws on an empty sequence, so the gift needs at least one gain item and
            // the period at least one day-0 item.
            itemBuyInstant.setItem( this.giftExcel.gainItemList.First() );
            itemBuyPeriod.setItem( this.gop.periodExcel.getGainItemsByDay( 0 ).First() );
            itemBuyPrice.setItem( giftExcel.getPriceItem() );

            // A days value above 0 fills the available-days template; 0 or less shows the forever
            // text.
            if ( gop.days > 0 ) {
                string avalibleDays = PanelContentExcelManager.GetContentText( "GiftPeriod_AvalibleDays" );
                txtBuyTotalTime.text = string.Format( avalibleDays, gop.days );
            }
            else {
                string avelaibleForever = PanelContentExcelManager.GetContentText( "GiftPeriod_AvalibleForever" );
                txtBuyTotalTime.text = avelaibleForever;
            }

            imgBG.sprite = ImageLoader.LoadOtherPic( "popup_panel" );
            imgChest.sprite= ImageLoader.LoadOtherPic( gop.periodExcel.pictureIcon);
        }
        else if ( result == GameOPResultCode.CannotBuyPeriod ) {
            areaBuyable.SetActive( false );
            areaAlreadyBuy.SetActive( true );

            ItemDBEntity periodItem = this.gop.periodExcel.getGainItemsByDay( 0 ).First() ;

            // The total gained so far is the day-0 quantity times totalGainCount: 50 per day over
            // 12 collections shows 600.
            ItemDBEntity totalItem = new ItemDBEntity( periodItem.itemId, periodItem.quantity * gop.dbEntiy.totalGainCount );

            itemAlreadyTotalGain.setItem( totalItem );
            itemAlreadyPeriod.setItem( this.gop.periodExcel.getGainItemsByDay( 0 ).First() );
            if ( gop.days > 0 ) {
                // The remaining days are avalibleDays minus currentDays, for example 30 - 12 = 18.
                int remainDays = gop.dbEntiy.avalibleDays - gop.dbEntiy.currentDays;
                string avalibleDays = PanelContentExcelManager.GetContentText( "GiftPeriod_RemainDays" );
                txtAlreadyRemainTimes.text = string.Format( avalibleDays, remainDays );
            }
            else {
                string avelaibleForever = PanelContentExcelManager.GetContentText( "GiftPeriod_AvalibleForever" );
                txtAlreadyRemainTimes.text = avelaibleForever;
            }

            // Exactly one button shows: the claim button while today's gift is unclaimed, the
            // already-claimed one after it has been claimed.
            btnObtainItem.gameObject.SetActive( !gop.dbEntiy.isAquireToday );
            btnAlreadyObtain.gameObject.SetActive( gop.dbEntiy.isAquireToday );

            imgBG.sprite = ImageLoader.LoadOtherPic( gop.periodExcel.picutreActiveBG);
            imgChest.sprite = ImageLoader.LoadOtherPic( gop.periodExcel.pictureIcon );

        }
    }

    public void onClick_Buy() {
        // Callbacks are optional; with a null callback the click does nothing.
        if (callback_Buy != null ) {
            callback_Buy(this);
        }
    }

    public void onClick_Aquire() {
        if ( callback_Aquire != null ) {
            callback_Aquire( this );
        }
    }
    public void onClick_info()
    {
        UI_InfoPopup.Instance.Show( this.giftExcel.getDesc );
    }

}
