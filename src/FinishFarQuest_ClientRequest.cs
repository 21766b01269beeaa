/*
 * Finishes a far quest fight. The fight data is applied locally through FinishFarQuestGOP, then
 * either sent to the server or, when sending is skipped, turned into a local result. Both paths
 * leave their outcome in the static ResponsedFightData. The server path fills it from the
 * response; the skip path builds it from the player data with randomized hero life and mana.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;


public class FinishFarQuest_ClientRequest : ClientRequestBaseClass<FinishFarQuestResponse>
{
    /// <summary>
    /// Shared across instances; holds the latest fight result, or null after a failed server
    /// response.
    /// </summary>
    public static FarQuestFightData ResponsedFightData;

    FarQuestFightData m_fightData;
    Action m_finishFQAction;

    public FinishFarQuest_ClientRequest(FarQuestFightData fightData, Action finishFQAction)
    {
        this.m_fightData = fightData;
        this.m_finishFQAction = finishFQAction;
    }

    public void DoGop_AndSendRequest(bool skipSendRequestDoAction = false)
    {
        FinishFarQuestGOP GOP_finishFarQuest = new FinishFarQuestGOP(m_fightData);
        GOP_finishFarQuest.execute(DataManager.Instance.GetPlayerData);

        if (!GOP_finishFarQuest.result.IsGeneralSuccsess())
        {
            showGOP_result(GOP_finishFarQuest);
        }
        else if (!skipSendRequestDoAction)
        {
            FinishFarQuestRequest request = new FinishFarQuestRequest(m_fightData);
            // The finish action goes into the action list; no typed callback is given.
            sendRequest(request, new List<Action> { this.m_finishFQAction }, true);
        }

        // Runs whatever the GOP result was, so the skip path always produces a result and calls
        // the finish action.
        if (skipSendRequestDoAction)
        {
            var playerData = DataManager.Instance.GetPlayerData;
            ResponsedFightData = new FarQuestFightData();
            ResponsedFightData.isWin = true;
            if (!GOP_finishFarQuest.result.IsGeneralSuccsess())
            { /* 每次戰鬥後必定進度增加 */
                playerData.playerDBEntity.farQuestProgress += 1;
                playerData.missionController.addMissionCount(MissionRequireType.FarQuestCount, 1);
            }
            ResponsedFightData.farQuestProgress = playerData.playerDBEntity.farQuestProgress;
            // Copies the sent hero team into the new result, whose heroes are then changed in
            // place below.
            ResponsedFightData.playerHeroTeam.absorbData(m_fightData.playerHeroTeam, true);

            Dictionary<int, SingleHeroFightData> resHeroList = ResponsedFightData.playerHeroTeam.heroList;
            float[] configHPMP = new float[] { 0f, 30f, 50f, 100f };
            foreach (KeyValuePair<int, SingleHeroFightData> data in resHeroList)
            {
                SingleHeroFightData singHD = data.Value;
                // Random.Range with int bounds excludes the max, so the index is 0 to 3. Each hero
                // gets 0, 30, 50 or 100, and the same value is used for both life and mana.
                int encodedRandomVal = UnityEngine.Random.Range(0, 4);
                float newLifeManaVal = configHPMP[encodedRandomVal];
                singHD.lifePercentage = newLifeManaVal;
                singHD.manaPercentage = newLifeManaVal;
            }
            
            // Heroes present in the player's hero dictionary get the new percentages stored on
            // their entry; other hero ids are skipped.
            foreach (KeyValuePair<int, SingleHeroFightData> singHDPair in resHeroList)
            {
                SingleHeroFightData singHD = singHDPair.Value;
                if (playerData.heroDictionary.ContainsKey ( singHD.heroId )) 
                {
                    HeroDBEntity playerHero = playerData.heroDictionary[ singHD.heroId ];
                    playerHero.farQuestLifePercentage = singHD.lifePercentage;
                    playerHero.farQuestManaPercentage = singHD.manaPercentage;
                }
            }
            
            if (m_finishFQAction != null) m_finishFQAction();
        }
    }

    protected override void receiveServerResponseCallBack(FinishFarQuestResponse response)
    {
        // On success the server's fight data replaces ResponsedFightData; on failure it is cleared
        // after the reload is requested.
        if (response.result.IsGeneralSuccsess())
        {
            base.receiveServerResponseCallBack(response);
            ResponsedFightData = response.fightData;
        }
        else
        {
            handleResponseError();
            ResponsedFightData = null;
            return;
        }
    }
}
