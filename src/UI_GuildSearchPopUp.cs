/*
 * Popup that collects a guild ID as text, hands it to the callback given to Show and then closes.
 * Show stores the callback, sets the localized placeholder and empties the field. Confirming
 * passes the raw text, possibly empty, without parsing it. Clicking the background closes the
 * popup without calling the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using System;

public class UI_GuildSearchPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public InputField guildIdInput;
    public Text placeHolder;

    private static UI_GuildSearchPopUp m_instance;

    public static UI_GuildSearchPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildSearchPopUp>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        m_instance = this;
    }
    private void OnDestroy()
    {
        m_instance = null;
    }


    /// <summary>
    /// Replaced on every Show; if it is null, confirming only closes the popup.
    /// </summary>
    private Action<string> confirmCallback;

    public void Show(Action<string> confirmCallback)
    {

        this.confirmCallback = confirmCallback;
        placeHolder.text = PanelContentExcelManager.GetContentText("Guild_Serach_IDTitle");
        guildIdInput.text = string.Empty;

        base.Show(true);
    }

    private string getInputName()
    {
        if (guildIdInput == null)
            return string.Empty;

        // This reads InputField.text, so it returns the full entered value rather than
        // what is currently shown in the field.
        return guildIdInput.text;
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    public void ConfirmButton_OnClick()
    {
        string inputName = getInputName();
        if (confirmCallback != null)
            confirmCallback(inputName);

        this.Hide(true);
    }
}
