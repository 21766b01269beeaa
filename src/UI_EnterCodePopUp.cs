/*
 * Gift-code popup. The input is cleared each time the panel shows, and confirm sends a non-empty
 * code in an AcceptGiftCodeClientRequest. The reply either hides the panel and lists the granted
 * items in a confirm-only popup, or shows the result code as an alert and leaves the panel open
 * for another try.
 */
using UnityEngine;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

using UnityEngine.UI;

public class UI_EnterCodePopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    public InputField EnterCode;

	/// <summary>
	/// Set by Awake and cleared in OnDestroy; when null, Instance fetches it from UI_MainUIManager.
	/// </summary>
	private static UI_EnterCodePopUp m_instance = null;

	public static UI_EnterCodePopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_EnterCodePopUp>();
			}
			return m_instance;
		}
	}


    protected override void OnHide() {
        base.OnHide();
    }

    protected override void OnShow() {
        base.OnShow();
        // Cleared on every opening so a previously entered code is not shown again.
        this.EnterCode.text = string.Empty;
    }

    public void ConfirmButton_OnClick() {
        // An empty code is rejected locally and no request is sent.
        if (this.EnterCode.text == string.Empty)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.InvalidInput, 1.5f);
            return;
        }

        // do the server end update
       
        AcceptGiftCodeClientRequest request = new AcceptGiftCodeClientRequest(EnterCode.text, responseCallback);
        request.doGopSendRequest();
        
    }

    /// <summary>
    /// Runs when the server answers. On success the panel hides first, then the items from
    /// response.category.itemList are listed under the DailyConfirm_Title text.
    /// </summary>
    private void responseCallback(AcceptGiftCodeResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            this.Hide(true);
            // show content
            string alertTitle = PanelContentExcelManager.GetContentText("DailyConfirm_Title");

            UI_ConfirmOnlyPopUp.Instance.Show(alertTitle, response.category.itemList);
        }
        else {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }
        
    }


    public void CancelButton_OnClick() {
        
            this.Hide(true);
       
    }

    public void BlackBackground_OnClick() {
        this.Hide(true);
    }


    void Awake() {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }


    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
