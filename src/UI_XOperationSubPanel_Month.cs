/*
 * Renders a monthly-pass offer. MonthObject fills one card in either its active layout or its
 * inactive layout, and toggles onObj and offObj so only one of them shows. The active layout shows
 * days left and the diamonds received and gifted; the inactive one shows the extra and gifted
 * diamond amounts. The sub-panel logs a screen view before data is set, starts a one-frame
 * coroutine after it, and opens the payment pop-up on its on-sale tab when the button is clicked.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.XOperation;
using System;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

[Serializable]
public class MonthObject {
    public Image tagBg;
    public Text tagText;
    public Text moreDiamondText;
    public Text giftDiamondText;
    public Text restDayText;
    public Text receiveDiamondText;
    public Image gainItemImage;

    public GameObject onObj;
    public GameObject offObj;

    /// <summary>
    /// Loads the icon of the item whose id is GameDefinitions' diamond id, as InitOff does. restDay
    /// fills the {0} slot of the localized MerActivity_MoreThanOneDay template.
    /// </summary>
    public void InitOn( Sprite tagBgSprite, int restDay, int receiveDiamond, int giftDiamond ) {
        onObj.SetActive( true );
        offObj.SetActive( false );
        tagBg.sprite = tagBgSprite;
        tagText.text = PanelContentExcelManager.GetContentText( "MonthPaymentActive" );
        gainItemImage.sprite = ImageLoader.LoadItemPic( DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID( GameDefinitions.Instance.ITEM_DIAMOND_ID ).itemPic );
        string daysText = PanelContentExcelManager.GetContentText( "MerActivity_MoreThanOneDay" );
        restDayText.text = string.Format( daysText, restDay );
        receiveDiamondText.text = receiveDiamond.ToString();
        giftDiamondText.text = giftDiamond.ToString();
    }
    /// <summary>
    /// Unlike InitOn, this leaves restDayText and receiveDiamondText untouched, so they keep
    /// whatever an earlier InitOn wrote.
    /// </summary>
    public void InitOff( Sprite tagBgSprite, int moreDiamond, int giftDiamond ) {
        onObj.SetActive( false );
        offObj.SetActive( true );
        tagBg.sprite = tagBgSprite;
        tagText.text = PanelContentExcelManager.GetContentText( "MonthPaymentInactive" );
        gainItemImage.sprite = ImageLoader.LoadItemPic( DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID( GameDefinitions.Instance.ITEM_DIAMOND_ID ).itemPic );
        moreDiamondText.text = moreDiamond.ToString();
        giftDiamondText.text = giftDiamond.ToString();
    }
}

public class UI_XOperationSubPanel_Month : UI_XOperationSubPanelBase {

    public Sprite tagOnBgSprite;
    public Sprite tagOffBgSprite;

    public MonthObject monthObj;
    public MonthObject advMonthObj;

    protected override void beforeSetData( XOperationBase data ) {
        // The screen name is sent together with the dimension dictionary from DataManager each
        // time data is set.
        GoogleAnalyticsV4.instance.LogScreen( "UI_XOperationSubPanel_Month", DataManager.Instance.GetDimensionDic() );
    }

    protected override void afterSetData( XOperationBase data ) {
        CoroutineRunner.Instance.StartCoroutine( afterSetData_WaitOneFrame( data ) );
    }

    IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {
        yield return null;
    }

    public void OnPaymentButtonClick() {
        UI_PaymentPopUp.Instance.Show( UI_PaymentPopUp.SubPanelName.OnSale );
    }

}
