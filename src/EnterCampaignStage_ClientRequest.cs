/*
 * Enters a campaign stage: the entry is checked and applied locally, the request is sent, and the
 * reply updates energy, drop items, the saved team and any token gain. DoGOP_SendRequest copies
 * the stage's star value into the fight data and runs EnterCampaignStageGOP. Only if that succeeds
 * does it send the request and record the friend as used. showResultCallback, handed to
 * sendRequest, shows the result code and then invokes the caller's action. A failed reply clears
 * that stored action, so any later call of showResultCallback skips it.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class EnterCampaignStage_ClientRequest : ClientRequestBaseClass<EnterCampaignStageResponse>
{

    private NormalFightData m_fightData;
    private Action<EnterCampaignStageResponse> m_enterCampaignAction;

    public EnterCampaignStage_ClientRequest(NormalFightData _fightData, Action<EnterCampaignStageResponse> enterCampaignAction)
    {

        m_fightData = _fightData;
        m_enterCampaignAction = enterCampaignAction;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        // When skipping is asked for, nothing is checked, sent or recorded, and the caller's
        // action is never invoked.
        if (skipSendRequestDoAction == true)
        {
            return;
        }

        CampaignQuotaDBEntity campaignQuotaDBEntity = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(m_fightData.stageData, DataManager.Instance.GetPlayerData);
		// The stage's star record supplies the star value that is written into the fight data
		// before the local check runs.
		StarDBEntity starEntity = DataManager.Instance.GetPlayerData.starContainer.getData(m_fightData.stageData, DataManager.Instance.GetPlayerData);

		m_fightData.star = starEntity.star;

		EnterCampaignStageGOP gop = new EnterCampaignStageGOP(m_fightData, false, true);
        gop.execute(DataManager.Instance.GetPlayerData);

        // A failed local check shows its result code and sends nothing, so there is no server call
        // and no used-friend entry.
        if (! gop.result.IsGeneralSuccsess())
        {
            showGOPResultCode(gop.result);
        }
        else
        {
            List<Action> actionList = new List<Action>();
            
			// This is an exact type test, so only fight data whose runtime type is CoopFightData
			// counts as co-op, and only then is the host-client flag read.
			bool is_coop = m_fightData.GetType() == typeof(CoopFightData);
			bool is_coop_hostclient = false;
			if (is_coop) {
				is_coop_hostclient = ((CoopFightData)m_fightData).isHostClient;
			}
			EnterCampaignStageRequest request = new EnterCampaignStageRequest(m_fightData.id, m_fightData.playerHeroTeam, m_fightData.friendId, m_fightData.bossKey,is_coop,is_coop_hostclient);
            // showResultCallback goes in place of the caller's action, so the result code is shown
            // before that action runs.
            sendRequest(request, actionList, true, new Action<EnterCampaignStageResponse>(showResultCallback));

            // The used-friend list is rebuilt as a copy with the current friend id appended and
            // then assigned back. For example, [3, 7] plus friend 9 becomes a new list [3, 7, 9].
            // This happens right after sending, without waiting for the reply, and the id is added
            // even if it is already present.
            List <int> t_list_of_usedfriend = new List<int> ();
            for (int i = 0; i < DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Count; i++) {
                t_list_of_usedfriend.Add (DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList[i]);
            }
            t_list_of_usedfriend.Add (m_fightData.friendId);
            DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList = t_list_of_usedfriend;
        }
	}

	protected override void receiveServerResponseCallBack(EnterCampaignStageResponse response){
        base.receiveServerResponseCallBack(response);
        // Energy and its timer are taken from the reply before the result is checked, so they
        // update on failure too.
        DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy = response.energy;
        DataManager.Instance.GetPlayerData.playerDBEntity.energyTime = response.energyTime;

        if (response.resultCode.IsGeneralSuccsess())
        {
            //merge gainItemlist 到 normalFightData
            List<ItemDBEntity> itemlist = UtilitiesFunctions.getDisplayItemList(response.gainItemList, DataManager.Instance.GetPlayerData);
            // The displayed drop list is built from the reply's gained items and stored on the
            // fight data.
            m_fightData.itemList = itemlist;

            //存下最後一次、戰鬥時的隊伍
            HeroTeamType teamType = HeroTeamType.None;
            int index = 0;
            bool is_COOP = m_fightData.GetType() == typeof(CoopFightData);

            // Co-op fights save the team under CoopBattle with no index; other fights let
            // getNormalFightTeamType choose both the team type and the slot index.
            if (is_COOP)
            {
                teamType = HeroTeamType.CoopBattle;
                DataManager.Instance.GetPlayerData.setHeroTeam(teamType, m_fightData.playerHeroTeam);
            }
            else
            {
                UtilitiesFunctions.getNormalFightTeamType(out teamType, out index, m_fightData);
                DataManager.Instance.GetPlayerData.setHeroTeam(teamType, m_fightData.playerHeroTeam, index);
            }
            


            if (response.gainToken != null)
            {
                GainItemGOP gainGop = new GainItemGOP(response.gainToken);
                gainGop.execute(DataManager.Instance.GetPlayerData);
            }
        }
        else
        {
            // On failure no team, item or token is applied.
            m_enterCampaignAction = null;
            return;
        }
	}

	private void showResultCallback(EnterCampaignStageResponse response){
		this.showGOPResultCode (response.resultCode);
		if(m_enterCampaignAction != null){
			m_enterCampaignAction.Invoke(response);
		}
	}
}
