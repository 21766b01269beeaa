/*
 * Lists an operation's exchange entries as grid items and performs a one-unit exchange for each
 * click. beforeSetData rebuilds the grid with one item for each entry in the operation's exchange
 * list and keeps the items in sItemList. A click first checks the exchange locally with a GOP
 * against player data and shows an alert if that fails. Otherwise it asks for yes-or-no
 * confirmation before sending the server request, and on success every item refreshes. The layout
 * coroutine places the grid under the description one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngineUI = UnityEngine.UI;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_XOperationSubPanel_Exchange : UI_XOperationSubPanelBase {

	public UnityEngineUI::GridLayoutGroup exchangeGrid;

	/// <summary>
	/// Holds every built item so that a successful exchange refreshes all of them, not just the one
	/// that was clicked.
	/// </summary>
	private List<XOperationExchange_SItem> sItemList = new List<XOperationExchange_SItem>();

	//========================================
	protected override void beforeSetData( XOperationBase data ) {
		MultiUIPanelBase.DestroyAllChildGameObject(exchangeGrid .gameObject);
		this.sItemList = new List<XOperationExchange_SItem>();

		foreach( XOperation_Exchange exchangeExcel in data.exchangeExtendList ) {
			GameObject sitemObj = UI_PrefabLoader.Load( typeof(XOperationExchange_SItem).ToString(), exchangeGrid.gameObject, base.GetType() );
			XOperationExchange_SItem sitem = sitemObj .GetComponent<XOperationExchange_SItem>();

			sitem .setData( data, exchangeExcel );
			// A second setData overload registers the click callback.
			sitem .setData( onClick_exchageItems );

			sItemList .Add( sitem );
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
		exchangeGrid.GetComponent<RectTransform> ().localPosition = new Vector3(exchangeGrid.GetComponent<RectTransform> ().localPosition.x, -1.0f * newHeight, exchangeGrid.GetComponent<RectTransform> ().localPosition.z);
		// Unlike the daily panel, this adds no extra height below the grid.
		newHeight += exchangeGrid.GetComponent<RectTransform> ().sizeDelta.y;
		this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, newHeight);
	}

	//========================================
	private void onClick_exchageItems( XOperationExchange_SItem sitem ) {
		// The quantity is fixed at 1 here and in the request below.
		XOpExchangeGOP gop = new XOpExchangeGOP( data.key, sitem.data.key, 1 );

		GameOPResultCode resultCode = gop.check( DataManager.Instance.GetPlayerData );
		if( !resultCode .IsGeneralSuccsess() ) {
			TextAlertSystem.Instance.Show( resultCode );
		}
		else {
			// Ok to exchange.
			UI_YesOrNoPopUp.Instance.Show( UI_YesOrNoPopUp.ShowType.YesOrNo, 
				()=>{
					XExchange_ClientRequest request = new XExchange_ClientRequest( data.key, sitem.data.key, 1, XExchange_ClientRequest_Callback );
					request .doGopSendRequest();
					// The popup is hidden right after the request is sent, before any response
					// arrives.
					UI_YesOrNoPopUp.Instance.Hide();
				},
				()=>{
					UI_YesOrNoPopUp.Instance.Hide();
				},
				"Buy this item?" );
		}
	}

	private void XExchange_ClientRequest_Callback( XExchangeResponse response ) {
		if( response.resultCode.IsGeneralSuccsess() ) {

			// Refresh resource panel.
			UI_MainUIManager.Instance.RenewResourcesPanelAction.Invoke();
			foreach( XOperationExchange_SItem sitem in sItemList ) {
				sitem.refreshData();
			}
		}
	}
}
