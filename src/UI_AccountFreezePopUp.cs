/*
 * Modal popup with a title, text and button label supplied by the caller; it runs an optional
 * action when dismissed. Show records the canvas sorting order, setTemporaryMaximumHeight can
 * raise it to 32767 (the highest value a Unity sorting order takes), and both dismiss paths
 * restore the recorded order.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class UI_AccountFreezePopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    static UI_AccountFreezePopUp m_instance;
    public static UI_AccountFreezePopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_AccountFreezePopUp>();
            }
            return m_instance;
        }
    }
    
    public Text txtTitle;
    public Text txtContent;
    public Text txtButtonConfirm;


    public System.Action onConfirmClick;

    int uiHeight;

    /// <summary>
    /// setTemporaryMaximumHeight must be called after Show. Show records whatever order the canvas
    /// has at that moment as the value to restore.
    /// </summary>
    public void Show(string title, string content, string buttonText, System.Action onConfirmClick = null) {
        txtTitle.text = title;
        txtContent.text = content;
        txtButtonConfirm.text = buttonText;
        this.onConfirmClick = onConfirmClick;

        base.Show(true);
        uiHeight = GetComponent<Canvas>().sortingOrder;
    }

    public void setTemporaryMaximumHeight() {
        GetComponent<Canvas>().sortingOrder = 32767;
    }

    /// <summary>
    /// A background tap goes through Confirm_OnClick, so the action runs on either dismissal.
    /// </summary>
    public void BlackBackground_OnClick() {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        Confirm_OnClick();
    }

    public void Confirm_OnClick() {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        base.Hide(true);
        if(onConfirmClick!= null) {
            onConfirmClick();
        }
    }

    void Awake() {
        m_instance = this;
    }
    void OnDestroy() {
        m_instance = null;
    }
}
