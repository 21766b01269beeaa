/*
 * Customer-service form popup. Confirm requires the type and content fields, sends them with an
 * optional line ID in a SendCustomerServiceRequest, shows a success alert at once without waiting
 * for a reply, and hides the panel.
 */
using UnityEngine;

using Dorvimex.Game.Photon;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;


using UnityEngine.UI;


public class UI_CustomerServicePopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	private static UI_CustomerServicePopUp m_instance = null;
	public static UI_CustomerServicePopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CustomerServicePopUp>();
			}
			return m_instance;
		}
	}


	public InputField inpQuestionType;
	public InputField inpQuestionContent;
	public InputField inpQuestionLineId;


	void Awake () {
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}

	protected override void OnShow () {
		base.OnShow();
	}


	public void onClick_Confirm() {
		// An empty type or content stops the request and shows InvalidInput for 1.5 seconds.
		if(inpQuestionType.text == string.Empty || inpQuestionContent.text == string.Empty)
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.InvalidInput, 1.5f);
			return;
		}

		string tempLineId = inpQuestionLineId.text;
		// An empty line ID is replaced with the game's DATABASE_EMPTY_STRING value before it is
		// sent.
		if(tempLineId == string.Empty)
		{
			tempLineId = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
		}

		CustomerServiceDBEntity persistedData = new CustomerServiceDBEntity{questionType = inpQuestionType.text, questionContent = inpQuestionContent.text, lineId = tempLineId};
		SendCustomerServiceRequest request = new SendCustomerServiceRequest(persistedData);
		DorvimexPhotonClientWrapper.Instance.SendRequest(request, false);
		TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f);
		Hide(true);
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}

	public void CloseButton_OnClick()
	{
    	Hide ();
	}
}
