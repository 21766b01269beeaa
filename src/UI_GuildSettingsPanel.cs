/*
 * Settings panel for a player inside a guild, offering management, diary and leave actions. Each
 * time the panel shows, every UI_GuildCheck beneath it, including inactive ones, receives the
 * player's guild position. Leaving goes through a yes/no popup. On a successful response, the
 * local guild data is cleared and the main UI switches to the create-or-join panel.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_GuildSettingsPanel : MultiUIPanelBase
{
    private static UI_GuildSettingsPanel m_instance;

    public static UI_GuildSettingsPanel Instance
    {
        get
        {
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



    protected override void OnShow()
    {
        // Runs before base.OnShow, so the checks are updated before the base show logic runs.
        this.CheckAvalible();
        base.OnShow();
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void CheckAvalible()
    {
        // The true argument includes inactive children, so hidden controls are updated too.
        UI_GuildCheck[] checks = this.gameObject.GetComponentsInChildren<UI_GuildCheck>(true);
        foreach (var check in checks)
        {
            if (check != null)
            {
                check.checkAvalible(DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition, DataManager.Instance.GetPlayerData.guildContainer.selfData.guildPosition);
            }
        }
    }
    

    public void OnManagementButtonClick()
    {
        UI_GuildManagementPopup.Instance.Show(false);
    }

    public void OnDiaryButtonClick()
    {
        UI_GuildDiaryPopup.Instance.Show(false);
    }

    public void OnExitButtonClick()
    {
        // Yes runs the leave request and then closes the popup; No only closes it.
        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo, () => { OnClick_Function_Exit_Confirm(); UI_YesOrNoPopUp.Instance.Hide(true); },
                () => { UI_YesOrNoPopUp.Instance.Hide(true); }, "Guild_Exit_Confirm", string.Empty);
        
    }

    public void OnClick_Function_Exit_Confirm()
    {
        var request = new LeaveGuildClientRequest(null, (LeaveGuildResponse response) =>
        {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
            if (response.resultCode.IsGeneralSuccsess())
            {
                // Clearing guildData locally marks the player as guildless. Other guild panels
                // test this, for example to decide whether the applying tab is visible.
                DataManager.Instance.GetPlayerData.guildContainer.guildData = null;
                UI_MainUIManager.Instance.switchPanels(PanelName.Guild_CreateOrJoin);
                
            }
        });

        request.doSendRequest();
    }


}
