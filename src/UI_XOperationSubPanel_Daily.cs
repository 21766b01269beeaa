/*
 * Shows an operation's daily sign-in rewards as a grid and handles sign-in clicks and
 * press-and-hold tooltips. beforeSetData builds one SignInItem for each entry in the operation's
 * daily table, stores it in sItemTable under the entry's key, and gives each item the player's
 * daily record for this operation, which is created through the data factory when missing.
 * checkingSignInItem compares an item's day count with that record to mark the item as a past day
 * or as today's. A click signs in only on today's item while the operation is working, and a
 * successful response shows the reward popup and reinitialises every item. A coroutine one frame
 * later places the grid under the description and enlarges the panel.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using UnityEngineUI = UnityEngine.UI;
using Dorvimex.Game.Factory;

public class UI_XOperationSubPanel_Daily : UI_XOperationSubPanelBase {
	public UnityEngineUI.GridLayoutGroup dailyGrid;
	/// <summary>
	/// Maps each daily table key to its item so that refreshAllSItem can reinitialise items in
	/// place instead of rebuilding them.
	/// </summary>
	private Dictionary< int, SignInItem > sItemTable = new Dictionary<int, SignInItem>();

	//========================================
	protected override void beforeSetData( XOperationBase data ) {
		MultiUIPanelBase.DestroyAllChildGameObject(dailyGrid .gameObject);

		XOperation_Daily_Record record = null;
		// The same lookup-or-create of the record is repeated in refreshAllSItem and
		// checkingSignInItem, so each of them reads the current record.
		if(DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key)){
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}else{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData,data.key);
		}

		sItemTable = new Dictionary<int, SignInItem>();
		// Items may grant a reward only when the operation is Working at the synchronized time,
		// and this one flag is passed to every item.
		bool canGetReward = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData) == XOperationStatus.Working;
		foreach( KeyValuePair<int, XOperation_Daily> pair in data.dailyExtendTable ) {

			GameObject siObj = UI_PrefabLoader.Load( PrefabName.DailyBonusItem, dailyGrid .gameObject, base.GetType() );
			SignInItem si = siObj.GetComponent<SignInItem>();
			si .init(data,pair.Value,record,canGetReward);
			si .setCallback( onClick_SignIn, onDown_Sign, onUp_Sign );

			sItemTable .Add(pair.Key, si);
		}
	}

	private void refreshAllSItem() {
		XOperation_Daily_Record record = null;
		if(DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key)){
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}else{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData,data.key);
		}

		foreach( KeyValuePair< int, XOperation_Daily > pair in data.dailyExtendTable ) {
			if(sItemTable .ContainsKey(pair.Key)){
				// Unlike beforeSetData, this reinitialises items with the reward flag forced to
				// true, and only for keys that already have an item.
				sItemTable[pair.Key] .init(data, pair.Value, record, true );
			}
		}
	}

	//========================================
	protected override void afterSetData( XOperationBase data ) {
		// The coroutine is started on CoroutineRunner, so it does not run on this panel's own
		// MonoBehaviour.
		CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
	}
	IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {
		yield return null;

		// Sizes are read one frame after the data is set. Example: a panel height of 200 and a
		// description height of 50 put the grid at y = -250, and a grid height of 300 plus 15
		// gives a panel height of 565.
		float descHeight = txtDesc.GetComponent<RectTransform> ().sizeDelta.y;
		float newHeight = this.rectTransform.sizeDelta.y + descHeight;
		dailyGrid.GetComponent<RectTransform> ().localPosition = new Vector3(dailyGrid.GetComponent<RectTransform> ().localPosition.x, -1.0f * newHeight, dailyGrid.GetComponent<RectTransform> ().localPosition.z);
		newHeight += dailyGrid.GetComponent<RectTransform> ().sizeDelta.y + 15.0f;
		this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, newHeight);
	}

	/// <summary>
	/// shouldCheck marks days already passed, and isToday marks the day that can be signed now.
	/// Example with currentDays 3: if not signed today, day 4 is today and days 1 to 3 are past; if
	/// already signed today, days 1 to 4 are past and no day is today.
	/// </summary>
	public void checkingSignInItem( SignInItem siItem, out bool shouldCheck, out bool isToday ) {
		shouldCheck = false;
		isToday = false;

		XOperation_Daily_Record record = null;
		if(DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key)){
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}else{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData,data.key);
		}

		XOperation_Daily dailyExcel = XOperation_DailyManager.Instance .byOperationTable[data.key][siItem.id];

		// Check if we're late or not.
		if( ( record.isTodaySignIn && (record.currentDays+1) >= dailyExcel.dayCount ) // isTodaySignIn==true ? (currentDays+1) would be the next day.
			|| ( (record.isTodaySignIn==false) && (record.currentDays+1) > dailyExcel.dayCount )
			 ) {
			shouldCheck = true;
		}

		// Check if it's today.
		if( dailyExcel.dayCount == (record.currentDays+1) && record.isTodaySignIn == false ) {
			isToday = true;
		}
	}
	public void onClick_SignIn( SignInItem siItem ) {
		XOperationStatus status = data .getOperationStatus(DataManager.Instance .GetPlayerData .synchronizedNowTime, DataManager .Instance .GetPlayerData);

		bool shouldCheck=false, isToday=false;
		this.checkingSignInItem( siItem, out shouldCheck, out isToday );

		// The order of checks matters: a non-working operation always shows an alert, past days do
		// nothing, and only today's item sends a request; future days fall through and also do
		// nothing.
		if( status != XOperationStatus.Working ) {
			TextAlertSystem.Instance.Show( GameOPResultCode.XOperationIsNotWorking );
		}
		else if( shouldCheck ) {
			// Do nothing -> It'd not be intuitive to prompt this condition. Forcing checkIn should be a dangerous move -_-"
		}
		else if( isToday ) {
			// Sends the operation key and the item id, and the answer goes to
			// onAquireDailyResponse.
			XOpAquireDailyClientRequest request = new XOpAquireDailyClientRequest( data.key, siItem.id, onAquireDailyResponse );
			request .doGopSendRequest();
		}
	}
	public void onAquireDailyResponse( XOpAquireDailyResponse response ) {
		if( response.resultCode.IsGeneralSuccsess() ) {
			XOperation_Daily dailyExcel = XOperation_DailyManager.Instance.byOperationTable[data.key][response.aqurieDays];
			// vipItem starts as an ItemDBEntity for the gold id built with 0 and 0.0f. It becomes
			// the normal item only when doubleVIPLevel is set and reached: with doubleVIPLevel 3,
			// VIP 5 gets it, while VIP 2 does not, and a doubleVIPLevel of 0 never gives it.
			ItemDBEntity vipItem = new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0.0f);
			if( dailyExcel.doubleVIPLevel > 0 && DataManager.Instance.GetPlayerData .playerDBEntity .VIPLevelData.level >= dailyExcel .doubleVIPLevel ){
				vipItem = dailyExcel.normalItem;
			}
			// The popup data is built from the daily entry for the day the server reports, not
			// from the clicked item.
			DailyBonusExcelEntity entity = new DailyBonusExcelEntity(){
															dayCount = response.aqurieDays,
															normalItem = dailyExcel.normalItem,
															requestVIPLevel = dailyExcel.doubleVIPLevel,
															vipItem = vipItem
														};
			UI_DailyConfirmOnlyPopUpPanel.Instance.Show(entity);

			UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
			this.refreshAllSItem();
		}
		else {
			TextAlertSystem.Instance.Show( response.resultCode );
		}
	}

	public void onDown_Sign(SignInItem siItem){
		XOperationStatus status = data .getOperationStatus(DataManager.Instance .GetPlayerData .synchronizedNowTime, DataManager .Instance .GetPlayerData);

		bool shouldCheck=false, isToday=false;
		this.checkingSignInItem( siItem, out shouldCheck, out isToday );
		// A tooltip appears only when the operation is not working or the item is a future day;
		// while the operation is working, pressing a past item or today's item shows none.
		if( status != XOperationStatus.Working || ( !shouldCheck && !isToday ) ) {
			ItemDBEntity i = siItem.itemObj.item;
			RectTransform ofRect = siItem.GetComponent<RectTransform>();
			NewToolTipContent_Item itemContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
			itemContent.item = i;
			NewToolTip.instance.Show( ofRect, itemContent, new List<ToolTipSide> { 
				ToolTipSide.Right,
				ToolTipSide.Top,
				ToolTipSide.CenterOfRect,
				ToolTipSide.CenterOfScreen } );
		}
	}

	public void onUp_Sign(SignInItem siItem){
		// Releasing any item closes all tooltips, whether or not one was shown.
		NewToolTip.instance.closeAll();
	}
}
