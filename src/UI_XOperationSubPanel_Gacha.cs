/*
 * Shows an operation's gacha entries as grid items and performs a draw when one is clicked. When
 * gachaGrid is unset, nothing is built and the layout coroutine ends without waiting a frame. A
 * click sends a buy request for the item's gacha name and operation key. On success, the
 * response's cost is deleted from local player data and each gained item is added to it through
 * GOPs, and then the gains are shown in a popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngineUI = UnityEngine.UI;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_XOperationSubPanel_Gacha : UI_XOperationSubPanelBase {

	public UnityEngineUI::GridLayoutGroup gachaGrid;

	private List<XOperationGacha_SItem> sItemList = new List<XOperationGacha_SItem>();

	//========================================
	protected override void beforeSetData( XOperationBase data ) {
		if( gachaGrid != null ) {
			MultiUIPanelBase.DestroyAllChildGameObject( gachaGrid .gameObject );

			this.sItemList = new List<XOperationGacha_SItem>();
			foreach( XOperation_Gacha gachaExcel in data.gachaExtendList ) {

				GameObject sitemObj = UI_PrefabLoader.Load( typeof(XOperationGacha_SItem).ToString(), gachaGrid.gameObject, base.GetType() );
				XOperationGacha_SItem sitem = sitemObj .GetComponent<XOperationGacha_SItem>();

				sitem .setData( data, gachaExcel );
				sitem .setCallback( onClick_GachaItem );

				this.sItemList.Add( sitem );
			}
		}
	}
	//========================================
	protected override void afterSetData( XOperationBase data ) {
		CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
	}
	IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {
		if( gachaGrid != null ) {
			yield return null;

			float descHeight = txtDesc.GetComponent<RectTransform> ().sizeDelta.y;
			float newHeight = this.rectTransform.sizeDelta.y + descHeight;
			gachaGrid.GetComponent<RectTransform> ().localPosition = new Vector3(gachaGrid.GetComponent<RectTransform> ().localPosition.x, -1.0f * newHeight, gachaGrid.GetComponent<RectTransform> ().localPosition.z);
			newHeight += gachaGrid.GetComponent<RectTransform> ().sizeDelta.y;
			this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, newHeight);
		}
	}

	//========================================
	private void onClick_GachaItem( XOperationGacha_SItem sitem ) {
		// Passes BuyGachaAllowType.NoMatter, null and false along with the gacha name and the
		// operation key, and the result returns to onRecieveResponse.
		BuyGachaClientRequest request = new BuyGachaClientRequest( sitem.gachaData.gachaName, sitem.baseData.key, BuyGachaAllowType.NoMatter, null, false, onRecieveResponse );
		request .doGopSendRequest();
	}

	private void onRecieveResponse( BuyGachaResponse response ) {

		// A failed draw costs and gives nothing; only its result is shown.
		if( !response.result.IsGeneralSuccsess() ) {
			TextAlertSystem.Instance.Show( response.result );
			return;
		}

		// Delete spendings.
		DeleteItemGOP deleteItemGOP = new DeleteItemGOP( response.costItem.itemId, response.costItem.quantity );
		// The cost is removed from local player data once the server confirms the draw.
		deleteItemGOP .execute( DataManager.Instance.GetPlayerData );

		// Gain gotten items
		foreach( ItemDBEntity gainItem in response .getItems ) {
			// Get item.
			GainItemGOP gainItemGOP = new GainItemGOP( gainItem );
			// Each gained item is applied through its own GOP, in the order the response lists
			// them.
			gainItemGOP .execute( DataManager.Instance.GetPlayerData );
		}

		// The popup receives the same list that was just applied to player data.
		UI_GetItemPopUp.Instance.Show( response.getItems );
	}
}
