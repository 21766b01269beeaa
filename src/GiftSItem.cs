/*
 * Shows one purchasable gift as a list row and passes its two button presses to callbacks supplied
 * by the owner. init looks up the gift's spreadsheet row and stores the callbacks, then rebuilds
 * the whole row. The row shows the name and description, constraint lines tinted by whether the
 * player meets them, and the reward icons. It also shows the price, the personal and server
 * purchase counters, and an optional period-bonus day counter. Until init runs, both callbacks are
 * null and the clicks do nothing. UI_GiftPanel creates these rows and reads xop, entry and
 * periodExcel back from them when a button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

public class GiftSItem : MonoBehaviour {

	/// <summary>
	/// Public so the panel's click handlers can read the operation and gift keys back from the row.
	/// </summary>
	public XOperationBase xop;
	public XOperation_Gift entry;
	
	public GiftExcelEntity giftExcel;
	/// <summary>
	/// Set by resetUIData only when the gift carries period-bonus data; the panel sends a period
	/// claim only when periodExcel is non-null.
	/// </summary>
	public PeriodBonusExcelEntity periodExcel;
	public PeriodBonusDBEntity periodDB;
	
	public Text txtName;
	public Text txtDesc;
	public Text txtConstraint;
	
	public GridLayoutGroup gainItemGrid;
	public ItemObject priceItemObject;

	public GameObject areaPersonalCount;
	public Text txtPersonalCount;

	public GameObject areaServerCount;
	public Text txtServerCount;

	public GameObject areaPeriod;
	public Text txtPeriodCount;
	
	private System.Action<GiftSItem> onClickCallback;
	private System.Action<GiftSItem> onClickAquirePeriodCallback;
	public void init( XOperationBase xop ,XOperation_Gift entry,Action<GiftSItem> onClickCallback,Action<GiftSItem> onClickAquirePeriodCallback ){
		this.xop = xop;
		this.entry   = entry;
		
		// Every field that resetUIData fills comes from this row, so the lookup must come before
		// it.
		giftExcel = GiftExcelManager.Instance.GetDataByID(entry.giftId);
		
		this.onClickCallback = onClickCallback;
		this.onClickAquirePeriodCallback = onClickAquirePeriodCallback;
		// Runs after the callbacks are stored, so a row is fully wired once init returns.
		resetUIData();
	}
	
	private void resetUIData(){		
		txtName.text = giftExcel.getName;
		txtDesc.text = giftExcel.getDesc;
		
		string str = string.Empty;
		// Each constraint becomes one line: white when ConstraintExcelManager reports success for
		// the current player, red otherwise. For example, one met and one unmet constraint give a
		// white line followed by a red line.
		foreach( ConstraintExcelEntity excel in giftExcel.getConstraintDataList ){
			string initColor = string.Empty;
			if( ConstraintExcelManager.Instance.isAvalible(excel.id,DataManager.Instance.GetPlayerData).IsGeneralSuccsess() ){
				initColor = "<color=white>";
			}
			else{
				initColor = "<color=red>";
			}
			str += initColor + excel.getDisplayText(DataManager.Instance.GetPlayerData) +"</color>" + "\n";
		}
		txtConstraint.text = str; 
		
		// Old reward icons are destroyed first, so re-running resetUIData does not stack
		// duplicates.
		MultiUIPanelBase.DestroyAllChildGameObject(gainItemGrid.gameObject);
		if( giftExcel.gainItemList != null){
			foreach( ItemDBEntity item in giftExcel.gainItemList){
				GameObject go = UI_PrefabLoader.Load(typeof(ItemObject).ToString(),gainItemGrid.gameObject,GetType());
				ItemObject itemObj = go.GetComponent<ItemObject>();
				itemObj.setItem(item);
				itemObj.setDisplayParameter(true,true,true,true);
			}
		}
		
		// A cash-paid gift shows the cash display item with the payment row's amount, or 0 when
		// that row is missing. An item-paid gift shows itemPrice, and any other price type leaves
		// priceItemObject as it was.
		if( giftExcel.priceType == GiftPaymentType.CashPaid){
			PaymentExcelEntity payment =  PaymentExcelManager.Instance.GetDataByID (giftExcel.cashPaymentId);
			var price = 0;
			if(payment != null){
				price = payment.cashPaid;
			}
			priceItemObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID,price,0f));
		}
		else if(giftExcel.priceType == GiftPaymentType.ItemPaid){
			priceItemObject.setItem(giftExcel.itemPrice);
		}
		
		if( giftExcel.personalBuyableTime > 0){
			areaPersonalCount.SetActive(true);
			int c = 0;
			int t = giftExcel.personalBuyableTime;
			if( DataManager.Instance.GetPlayerData.personalGiftRecordTable.ContainsKey(giftExcel.id)){
				c = DataManager.Instance.GetPlayerData.personalGiftRecordTable[giftExcel.id].count;
			}
			// The shown count never exceeds the limit: a record count of 7 against a limit of 5
			// shows "5 / 5", and no record shows "0 / 5".
			c = Mathf.Clamp(c,0,t);
			
			txtPersonalCount.text = c+" / " + t;
		}
		else{
			areaPersonalCount.SetActive(false);
		}
		if( giftExcel.serverBuyableTime > 0){
			areaServerCount.SetActive(true);
			int c = 0;
			int t = giftExcel.serverBuyableTime;
			if( DataManager.Instance.serverGiftRecordTable.ContainsKey(giftExcel.id)){
				c = DataManager.Instance.serverGiftRecordTable[giftExcel.id].count;
			}
			
			c = Mathf.Clamp(c,0,t);
			
			txtServerCount.text = c+" / " + t;
		}
		else{
			areaServerCount.SetActive(false);
		}
		
		// The period area starts hidden. additionalPeriodBonus is read as id, day limit and price,
		// so an entry with fewer than three values, a non-numeric value or a failed lookup throws
		// and is swallowed, leaving the area hidden.
		areaPeriod.SetActive(false);
		if(giftExcel.additionalPeriodBonus.Count > 0){
			try{
				var periodId = giftExcel.additionalPeriodBonus[0];
				var spendDayLimit = int.Parse(giftExcel.additionalPeriodBonus[1]);
				var spendPrice = int.Parse(giftExcel.additionalPeriodBonus[2]);
				
				periodExcel = PeriodBonusExcelManager.Instance.GetDataByID(periodId);
				periodDB = DataManager.Instance.GetPlayerData.periodBonusTable[periodId];
				
				if( periodExcel != null && periodDB != null){
					areaPeriod.SetActive(true);
					
					
					// Shows days progressed against days available, e.g. "3/30".
					string pdays = periodDB.currentDays + "/" + periodDB.avalibleDays;
					txtPeriodCount.text = pdays;
				}
			}catch(Exception){
				
			}
		}
	}
	
	/// <summary>
	/// Hands this row to the buy callback given to init; a null callback ignores the press.
	/// </summary>
	public void onClick(){
		if( onClickCallback != null){
			onClickCallback.Invoke(this);
		}
	}
	public void onClick_AquirePeriod(){
		if( onClickAquirePeriodCallback != null){
			onClickAquirePeriodCallback.Invoke(this);
		}
	}
}
