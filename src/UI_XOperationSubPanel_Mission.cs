/*
 * Shows an operation's missions as a sorted grid and routes go-to and reward clicks. beforeSetData
 * pairs each mission in the operation's mission list with the player's record, or with a new
 * record that holds only the mission id. It sorts these with the player data's mission comparer
 * and builds one item per record in that order. Claiming a reward sends a finish request only
 * while the operation is working, and the response reinitialises every item.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngineUI = UnityEngine.UI;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_XOperationSubPanel_Mission : UI_XOperationSubPanelBase {

	/// <summary>
	/// Size factor passed to every item when it is created and whenever it is reinitialised.
	/// </summary>
	private const float ITEM_SIZE_FACTOR = 0.6f;

	public UnityEngineUI::GridLayoutGroup missionGrid;

	private List< XOperation_Mission_SItem > sItemList = new List<XOperation_Mission_SItem>();

	//========================================
	protected override void beforeSetData( XOperationBase data ) {
		PlayerData playerData = DataManager.Instance.GetPlayerData;

		MultiUIPanelBase.DestroyAllChildGameObject(missionGrid .gameObject);
		this.sItemList = new List<XOperation_Mission_SItem>();

		// Records are gathered before any item is built, so missions with and without a record are
		// sorted together as one list.
		List<MissionRecordDBEntity> recordList = new List<MissionRecordDBEntity>();
		foreach( XOperation_Mission missionExcel in data.missionExtendList ) {
			if( DataManager .Instance .GetPlayerData .missionController .recordTable .ContainsKey(missionExcel.missionId) ) {
				recordList .Add( DataManager .Instance .GetPlayerData .missionController .recordTable[missionExcel.missionId] );
			}
			else {
				// Add a temp one, which represents no record found, we actually want to sort the task
				MissionRecordDBEntity r = new MissionRecordDBEntity();
				r.missionId = missionExcel.missionId;
				recordList.Add( r );
			}
		}
		recordList .Sort( DataManager .Instance .GetPlayerData .MissionCompareFunction );

		foreach( MissionRecordDBEntity record in recordList ) {
			GameObject sitemObj = UI_PrefabLoader.Load( typeof(XOperation_Mission_SItem).ToString(), missionGrid.gameObject, base.GetType() );
			XOperation_Mission_SItem sitem = sitemObj .GetComponent<XOperation_Mission_SItem>();

			sitem.initXOpMission( record.excelData, data, ITEM_SIZE_FACTOR, onClick_SItemGoTo, onClick_SItemGetReward );
			this.sItemList .Add( sitem );
		}
	}

	//========================================
	protected override void afterSetData( XOperationBase data ) {
		CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
	}
	IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {
		yield return null;

		float descHeight = txtDesc.GetComponent<RectTransform> ().sizeDelta.y;
		float newHeight = this.rectTransform.sizeDelta.y + descHeight;
		missionGrid.GetComponent<RectTransform> ().localPosition = new Vector3(missionGrid.GetComponent<RectTransform> ().localPosition.x, -1.0f * newHeight, missionGrid.GetComponent<RectTransform> ().localPosition.z);
		newHeight += missionGrid.GetComponent<RectTransform> ().sizeDelta.y;
		this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, newHeight);
	}

	//========================================
	public void onClick_SItemGoTo( XOperation_Mission_SItem sItem ) {
		// A null record leads to an alert with the item's own result code instead of navigation.
		if( sItem.missionRecord != null ) {
			NavigationHelper.navigateByMission( sItem.missionRecord );
		}
		else {
			TextAlertSystem.Instance.Show( sItem.resultCode );
		}
	}

	public void onClick_SItemGetReward( XOperation_Mission_SItem sItem ) {
		XOperationStatus status = data.getOperationStatus( DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData );
		if( status == XOperationStatus.Working ) {
			FinishMissionClientRequest request;
			List<int> mIDs = new List<int>();
			// The request carries a list that holds only this mission's id.
			mIDs .Add( sItem.missionExcel.id );
			request = new FinishMissionClientRequest( mIDs, onFinishMission_Callback );
			request .doGopSendRequest();
		}
		else {
			TextAlertSystem.Instance.Show( GameOPResultCode.XOperationIsNotWorking );
		}
	}

	public void onFinishMission_Callback( FinishMissionResponse response ) {
		// Every item is reinitialised from its own mission data, whatever result the response
		// carries.
		foreach( XOperation_Mission_SItem sItem in sItemList ) {
			sItem.initXOpMission( sItem.missionExcel, data, ITEM_SIZE_FACTOR, onClick_SItemGoTo, onClick_SItemGetReward );
		}
	}

}
