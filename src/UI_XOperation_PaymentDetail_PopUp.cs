/*
 * Pop-up that details one payment chest. Show writes the header and description, displays the
 * chest's first bonus item with press-and-hold tooltips, and opens the panel; a click on the dark
 * background hides it. The instance is fetched lazily from the main UI manager and cleared on
 * destroy, so the next access fetches it again.
 */
using UnityEngine;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class UI_XOperation_PaymentDetail_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public Text txtChest;
    public ItemObject itemObject;
    public Text txtDesc;

    private static UI_XOperation_PaymentDetail_PopUp m_instance;
    public static UI_XOperation_PaymentDetail_PopUp Instance {
        get {
            if ( m_instance == null )
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOperation_PaymentDetail_PopUp>();
            return m_instance;
        }
    }

    void OnDestroy() {
        m_instance = null;
    }
    public void Show( string chestText, XOperation_Payment paymentData,string desc="" ) {
        txtChest.text = chestText;

        // A null chest, or one with no bonus items, hides the item slot; desc defaults to an empty
        // string.
        if ( paymentData != null && paymentData.bonusItems != null && paymentData.bonusItems.Count > 0 ) {
            itemObject.gameObject.SetActive( true );
            itemObject.setItem( paymentData.bonusItems[ 0 ] );
            itemObject.setDisplayParameter( true, true, true, true );
            itemObject.setCallback( null, this.DropItem_OnPointerDown, this.DropItem_OnPointerUp );
        }
        else
            itemObject.gameObject.SetActive( false );

        txtDesc.text = desc;

        base.Show(true);
    }

    //itemobject设置监听
    public void DropItem_OnPointerDown( ItemObject itemObj ) {
        RectTransform itemObjRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        // Unlike the payment sub-panel, this list puts Top first among the tooltip sides.
        NewToolTip.instance.Show( itemObjRectTransform, content, new System.Collections.Generic.List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen } );
    }
    public void DropItem_OnPointerUp( ItemObject itemObj ) {
        NewToolTip.instance.closeAll();
    }

    public void BlackBackground_OnClick() {
        Hide( true );
    }

}
