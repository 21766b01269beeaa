/*
 * Builds a grid of period gift items for an operation and runs their buy and claim flows.
 * beforeSetData clears the grid and adds one item for each gift in the operation's gift table
 * whose gift data has period bonuses, passing each item the buy and claim handlers. A purchase
 * first sends a check request. If the check succeeds, an item-paid gift is bought with a second
 * request and the grid is rebuilt, while any other gift goes to the main UI's payment handling. A
 * claim sends a period-bonus request and resets the item whatever the outcome.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityEngineUI = UnityEngine.UI;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_XOperationSubPanel_BuyAbleMonth : UI_XOperationSubPanelBase {

	public UnityEngineUI::GridLayoutGroup monthGrid;

	private List<UI_XOperation_BuyAbleMonth_SItem> sItemList = new List<UI_XOperation_BuyAbleMonth_SItem>();

	//========================================
	protected override void beforeSetData( XOperationBase data ) {
		PlayerData playerData = DataManager.Instance.GetPlayerData;

		MultiUIPanelBase.DestroyAllChildGameObject(monthGrid .gameObject);
		this.sItemList = new List<UI_XOperation_BuyAbleMonth_SItem>();

		foreach( KeyValuePair<int, XOperation_Gift> pair in data.giftExtendTable ) {
			XOperation_Gift gift = pair.Value;
			GiftExcelEntity giftExcelData = GiftExcelManager.Instance .GetDataByID(gift .giftId);

			// Gifts with no gift data, or with a null or empty period bonus list, get no item, so
			// an operation with none of these leaves the grid empty.
			if( giftExcelData == null 
				|| giftExcelData .additionalPeriodBonus == null 
				|| giftExcelData .additionalPeriodBonus.Count <= 0 ) {
				// Not period gift.
				continue;
			}

			// The prefab is looked up by the item class's type name and parented under the grid.
			GameObject smItemObj = UI_PrefabLoader.Load( typeof( UI_XOperation_BuyAbleMonth_SItem ).ToString(), monthGrid.gameObject, base.GetType() );
			UI_XOperation_BuyAbleMonth_SItem sitem = smItemObj.GetComponent<UI_XOperation_BuyAbleMonth_SItem>();

			sitem.setData( giftExcelData, data, gift, onClick_BuySItem, onClick_AquireSItem );
		}
	}

	protected override void afterSetData( XOperationBase data ) {
	}

	public void onClick_BuySItem( UI_XOperation_BuyAbleMonth_SItem sitem ) {

		// The check request carries the operation key and the gift key, and its answer comes back
		// to onBuyItemCallback.
		XOpCheckGift_ClientRequest request = new XOpCheckGift_ClientRequest( sitem.xOperationBase.key, sitem.giftEntry .key, onBuyItemCallback );
		request .doGopSendRequest();
	}
	public void onBuyItemCallback( XOpCheckGiftResponse response ) {
		if( response .resultCode .IsGeneralSuccsess() ) {
			// The gift is looked up again from the key the server returned, not from the clicked
			// item.
			XOperation_Gift gift = XOperation_GiftManager.Instance.GetDataByID( response.giftKey );
			GiftExcelEntity giftExcelData = GiftExcelManager.Instance.GetDataByID( gift.giftId );

			if( giftExcelData .priceType == GiftPaymentType.ItemPaid ) {
				XOpBuyGift_ClientRequest request = new XOpBuyGift_ClientRequest( giftExcelData.id, (res)=>{
					if( res .resultCode .IsGeneralSuccsess() ) {
						string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
						UI_ConfirmOnlyPopUp.Instance .Show( title, res.gainItems );
					}
					else {
						TextAlertSystem.Instance.Show( res.resultCode, 1.5f );
					}
					// Resources are refreshed and the grid is rebuilt from the panel's current
					// data after both success and failure, so the items follow the latest player
					// data.
					UI_MainUIManager .Instance.RenewResourcesPanelAction.Invoke();
					this.beforeSetData( data );
				} );
				request .doGopSendRequest();
			}
			else {
				// For gifts that are not item-paid, the cash payment id selects the payment data;
				// if none matches, nothing happens.
				PaymentExcelEntity paymentExcelData = DataWithIDManager<PaymentExcelEntity, string>.Instance .GetDataByID(giftExcelData.cashPaymentId);
				if( paymentExcelData != null ) {
					UI_MainUIManager.Instance.handlePayment( paymentExcelData );
				}
			}
		}
		else {
			TextAlertSystem.Instance.Show( response.resultCode, 1.5f );
		}
	}

	public void onClick_AquireSItem( UI_XOperation_BuyAbleMonth_SItem sitem ) {
		// Items without a period GOP or period data ignore the click.
		if( sitem .gop != null && sitem .gop .periodExcel != null ) {
			AquirePeriodBonus_ClientRequest request = new AquirePeriodBonus_ClientRequest( sitem .gop .periodExcel.id, (response)=>{
				if( response.result .IsGeneralSuccsess() ) {
					string title = PanelContentExcelManager.GetContentText("GetRewardTitle");
					UI_ConfirmOnlyPopUp.Instance .Show( title, response.gainItems );

					UI_MainUIManager.Instance .RenewResourcesPanelAction.Invoke();
				}
				else {
					TextAlertSystem.Instance .Show( response.result, 1.5f );
				}

				// The item is reset after both success and failure.
				sitem .resetData ();
			} );
			request .doGopSendRequest();
		}
	}

	//========================================
	public override bool isScrollVertical() {
		return false;
	}
}
