/*
 * Checks whether a far quest fight may start. StartCheckFarQuestGOP runs locally; on failure its
 * result is shown and the fight's team is saved as the far quest team. On success the check is
 * sent to the server, and the enter action is given to the base as the typed callback.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class StartCheckFarQuest_ClientRequest : ClientRequestBaseClass<StartCheckFarQuestResponse>
{
    Action<StartCheckFarQuestResponse> m_enterFarQuestAtion;
    /// <summary>
    /// This default instance is replaced by the constructor argument.
    /// </summary>
    FarQuestFightData m_fightData = new FarQuestFightData();

    public StartCheckFarQuest_ClientRequest(FarQuestFightData fightData, Action<StartCheckFarQuestResponse> enterFarQuestAtion)
    {
        this.m_fightData = fightData;
        this.m_enterFarQuestAtion = enterFarQuestAtion;
    }

    public void DoGop_AndSendRequest(bool skipCheckGop = false)
    {
        StartCheckFarQuestGOP GOP_startCheckFarQuest = new StartCheckFarQuestGOP(m_fightData);
        GOP_startCheckFarQuest.execute(DataManager.Instance.GetPlayerData);

        if (!GOP_startCheckFarQuest.result.IsGeneralSuccsess())
        {
            showGOP_result(GOP_startCheckFarQuest);

            // Even on local failure, the team from the fight data is saved as the player's far
            // quest team.
            DataManager.Instance.GetPlayerData.setHeroTeam(HeroTeamType.FarQuestTeam , this.m_fightData.playerHeroTeam );
        }
        else if (!skipCheckGop)
        {
            StartCheckFarQuestRequest request = new StartCheckFarQuestRequest(m_fightData);
            List<Action> actionList = new List<Action>();
            sendRequest(request, actionList, true, this.m_enterFarQuestAtion);
        }
    }

    protected override void receiveServerResponseCallBack(StartCheckFarQuestResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // A non-success response clears the stored enter action and reloads all data.
            base.receiveServerResponseCallBack(response);
        }
        else
        {
            this.m_enterFarQuestAtion = null;
            handleResponseError();
            return;
        }
    }
}
