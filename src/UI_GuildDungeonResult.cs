/*
 * Result popup for a guild dungeon fight. setData keeps the fight data and passes it to the
 * controller. Closing, by button or background, refreshes the resources panel before hiding. The
 * analysis button opens the analysis popup with the kept data as a normal fight.
 */
using UnityEngine;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;


public class UI_GuildDungeonResult :
    MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_GuildDungeonResult m_instance;

    private NormalFightData m_normalFightData;

    public GuildDungeonResultController controller;

    public static UI_GuildDungeonResult Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildDungeonResult>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void setData(NormalFightData data)
    {
        m_normalFightData = data;

        controller.Init(data);
    }

    public void BlackBackground_OnClick()
    {
        onClickReturnToGameHall();
    }


    public void onClickReturnToGameHall()
    {
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        Hide();
    }

    public void onClickAnalysisButton()
    {
        // Uses the data from the last setData call, so setData must run before this.
        UI_AnalysisPopUp.Instance.setData(m_normalFightData, BattleContorller.GameMode.NormalFight);
        UI_AnalysisPopUp.Instance.Show();
    }
}
