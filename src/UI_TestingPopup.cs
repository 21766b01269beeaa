/*
 * A popup with test buttons for exception-exchange requests. Button 1 requests the data for
 * exchange 1 with no callback. Button 2 buys exchange 1, then either refreshes resources and shows
 * the gained items, or shows a text alert when the result code is not a success. Clicking the
 * black background hides the popup.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class UI_TestingPopup : MultiUIPopUpPanel ,IBlackGroundOnClick {

    static UI_TestingPopup m_instance;
    public static UI_TestingPopup Instance {
        get {
            // Awake and OnDestroy keep the static field matched to the live object; while it is
            // null, the main UI manager is asked for an instance on each access.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_TestingPopup>();
            }
            return UI_TestingPopup.m_instance;
        }
    }

    void Awake()
    {
        UI_TestingPopup.m_instance = this;
    }

    void OnDestroy()
    {
        UI_TestingPopup.m_instance = null;
    }

    public void onClick_Button_1()
    {
        int exceptionExchangeId = 1;
        
        AquireExceptionExchangeDataClientRequest request = new AquireExceptionExchangeDataClientRequest(exceptionExchangeId, null);

        request.doGopSendRequest();
    }

    public void onClick_Button_2()
    {
        int exceptionExchangeId = 1;

        BuyExceptionExchangeClientRequest request = new BuyExceptionExchangeClientRequest(exceptionExchangeId, (response) =>
            {
                if (response.resultCode.IsGeneralSuccsess())
                {
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
                    UI_GetItemPopUp.Instance.Show(response.gainItems, string.Empty);
                }
                else
                {
                    TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
                    return;
                }
            });

        request.doGopSendRequest();
    }

    public void onClick_Button_3()
    {
    }

    public void onClick_Button_4()
    {
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

}
