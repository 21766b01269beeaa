/*
 * Only resizes the subpanel: a frame after the data is set, the panel height grows by the
 * description height, so 200 plus 50 gives 250.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngineUI = UnityEngine.UI;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_XOperationSubPanel_Message : UI_XOperationSubPanelBase {

	//========================================
	protected override void afterSetData( XOperationBase data ) {
		// The resize is deferred through CoroutineRunner so that the sizes are read a frame later.
		CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
	}
	IEnumerator afterSetData_WaitOneFrame( XOperationBase data ) {
		yield return null;

		float descHeight = txtDesc .GetComponent<RectTransform>().sizeDelta.y;
		float newHeight = this.rectTransform.sizeDelta.y + descHeight;
		this.rectTransform.sizeDelta = new Vector2 ( this.rectTransform.sizeDelta.x, newHeight );
	}
}
