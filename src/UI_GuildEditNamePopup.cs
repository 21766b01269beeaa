/*
 * Popup for renaming a guild in local data. SetData must be called first: it keeps a reference to
 * the guild record and shows its name. Confirm writes the label's text into that same record and
 * asks the manage-setting popup to refresh, without sending any request from here.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_GuildEditNamePopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    //Singleton Declaration
    private static UI_GuildEditNamePopup m_instance;
    public static UI_GuildEditNamePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildEditNamePopup>();
            }
            return m_instance;
        }
    }
    public Text guildNameText;

    /// <summary>
    /// Not a copy; a confirmed rename changes the record SetData was given.
    /// </summary>
    private GuildDBEntity guildData;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation)
    {
        
        base.Show(playAnimation);
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    public void SetData(GuildDBEntity guildData)
    {
        this.guildData = guildData;
        guildNameText.text = guildData.guildName;
    }

    public void OnConfirmButtonClick()
    {
        // A null, empty or unchanged name is rejected with an alert, and the popup stays open.
        if (guildNameText.text == null || guildNameText.text == string.Empty ||guildNameText.text == guildData.guildName)
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.PleaseEnterData, 1.5f);
        }
        else
        {
            guildData.guildName = guildNameText.text;
            // Lets the settings popup show the new name before this popup closes.
            UI_GuildManageSettingPopup.Instance.RenewData();
            Hide(true);
        }
        
    }

    
}
