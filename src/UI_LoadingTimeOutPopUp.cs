/*
 * Popup for a loading timeout. Show disconnects the Photon client wrapper, fills the localized
 * title and content, and displays the panel. Confirming goes to the starting scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LoadingTimeOutPopUp : MultiUIPopUpPanel
{
    private static UI_LoadingTimeOutPopUp m_instance;
    public static UI_LoadingTimeOutPopUp Instance
    {
        get
        {
            // If Awake has not set the instance yet, it is fetched from UI_MainUIManager.
            // OnDestroy clears it, so the next access fetches it again.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LoadingTimeOutPopUp>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public Text title;
    public Text content;

    public void Show()
    {
        DorvimexPhotonClientWrapper.Instance.Disconnet();

        title.text = PanelContentExcelManager.GetContentText("LoadingTimeOut_Title");
        content.text = PanelContentExcelManager.GetContentText("LoadingTimeOut_Content");
        base.Show(true);
    }

    public void OnClick_Confirm()
    {
        ChangeSceneHelper.gotoStartingScene();
    }

}
