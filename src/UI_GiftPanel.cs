/*
 * Gift shop panel that lists purchasable gifts from active operations and sends the purchase and
 * claim requests. OnShow clears the grid and adds one GiftSItem per gift entry of each operation
 * that is a BuyableGift, enabled, and inside its working time at the synchronized time. A buy
 * press first sends a check request. On success, item-priced gifts are bought with a second
 * request and cash-priced ones go to the payment handler. Period-bonus claim presses send their
 * own request and refresh resources on success.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class UI_GiftPanel : MultiUIPanelBase {
	
	protected static UI_GiftPanel m_instance;
	
	public GridLayoutGroup grid;
	
	/// <summary>
	/// Awake sets the cached instance and OnDestroy clears it; while it is null, the getter asks
	/// the main UI manager for one.
	/// </summary>
	public static UI_GiftPanel Instance{
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GiftPanel>();
			}
			return m_instance;
		}
	}
	
	void Awake(){
		m_instance = this;
	}

	void OnDestroy(){
		m_instance = null;
	}

	public override void Initialize ()
	{
		base.Initialize ();
		
	}
	
	protected override void OnShow ()
	{
		PlayerData playerdata = DataManager.Instance.GetPlayerData;
		
		// Clears the previous rows so each show rebuilds the list without duplicates.
		MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);
		foreach ( XOperationBase xop in XOperationBaseManager.Instance.GetList) {
			
			if( xop.opeationType == XOpeartionType.BuyableGift &&
		   		xop.isEnable &&
		   		xop.workingTimeJudger.isAvalibleInTime(playerdata.synchronizedNowTime)){
				
				foreach( var kp in xop.giftExtendTable){
					GameObject go = UI_PrefabLoader.Load (typeof(GiftSItem).ToString() ,grid.gameObject,GetType());
					GiftSItem SItem = go.GetComponent<GiftSItem>();
					SItem.init(xop,kp.Value,onClick_SItemBuy,onClick_AquirePeriod);
				}
				
			}
		}
		
		// Runs after the grid is filled.
		base.OnShow ();
	}
	
	private void onClick_SItemBuy(GiftSItem sitem){
		// Only the keys are sent; the callback resolves the gift details again from
		// response.giftKey.
		XOpCheckGift_ClientRequest req = new XOpCheckGift_ClientRequest(sitem.xop.key,sitem.entry.key,onBuyItemCallback);
		req.doGopSendRequest();
	}
	
	public void onBuyItemCallback(XOpCheckGiftResponse response){
		if( response.resultCode.IsGeneralSuccsess()){
			XOperation_Gift xopGift = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
			GiftExcelEntity  giftExcel = GiftExcelManager.Instance.GetDataByID(xopGift.giftId);
			
			
			// An ItemPaid gift is bought with a second request by gift id; any other type goes to
			// the cash payment handler, and a missing payment row does nothing.
			if( giftExcel.priceType == GiftPaymentType.ItemPaid){
				int giftId = giftExcel.id;
				System.Action<XOpBuyGiftResponse>  cb = delegate(XOpBuyGiftResponse res) {
					if( !res.resultCode.IsGeneralSuccsess()){
						TextAlertSystem.Instance.Show(res.resultCode, 1.5f, new string[]{} );
						return;
					}
					// After a successful item purchase this shows a success alert, then refreshes
					// the resources panel.
					TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f, new string[]{} );
					UI_MainUIManager.Instance. RenewResourcesPanelAction();
				};
				XOpBuyGift_ClientRequest req = new XOpBuyGift_ClientRequest(giftId,cb);
				req.doGopSendRequest();
			}
			else{
				var payment = PaymentExcelManager.Instance.GetDataByID(giftExcel.cashPaymentId);
				if (payment != null) {
					UI_MainUIManager.Instance.handlePayment (payment);
				}
			}
		}
		else{
			TextAlertSystem.Instance.Show(response.resultCode, 1.5f, new string[]{} );
		}
	}
	
	private void onClick_AquirePeriod(GiftSItem sitem){
		// Nothing is sent when the row had no period-bonus row.
		if( sitem.periodExcel != null){
			var key = sitem.periodExcel.id;
			
			System.Action<AquirePeriodBonusResponse> cb = delegate(AquirePeriodBonusResponse response) {
				if( response.result.IsGeneralSuccsess() ){
					UI_MainUIManager.Instance.RenewResourcesPanelAction();
				}else{
					TextAlertSystem.Instance.Show(response.result, 1.5f, new string[]{});
				}
			};
			AquirePeriodBonus_ClientRequest req = new AquirePeriodBonus_ClientRequest(key,cb);
			req.doGopSendRequest();
		}
	}
	
	/// <summary>
	/// Sends a claim with operation key 0 and the given index; the callback refreshes resources
	/// whatever the result.
	/// </summary>
	public void onClick_GetAccumPaymentTEMP(int id){
		var key = 0;
		var index = id;
		
		System.Action<XOpAquireAccumPaymentResponse> cb = delegate(XOpAquireAccumPaymentResponse response) {
			UI_MainUIManager.Instance.RenewResourcesPanelAction();
		};
		XOpAquireAccumPayment_ClientRequest req = new XOpAquireAccumPayment_ClientRequest(key,index,cb);
		req.doGopSendRequest();
	}
}
