/*
 * Starts the arena for the player. The caller's action is put in the action list instead of being
 * passed as the callback, which is null. After the base handling, a successful reply replaces the
 * local player record with the server's copy, resets its arena experience to 0, and stores the
 * returned defence team under ArenaDefence. A failure shows its result code.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex;

public class StartArena_ClientRequest : ClientRequestBaseClass<StartingArenaResponse>{

	private Action m_callback;

	public StartArena_ClientRequest(Action callback){
		this.m_callback = callback;
	}

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		StartingArenaRequest request = new StartingArenaRequest(0);

		List<Action> actionList = new List<Action>();

		actionList.Add(m_callback);

        this.sendRequest(request, actionList, true, null);

	}

	protected override void receiveServerResponseCallBack(StartingArenaResponse response)
	{
		base.receiveServerResponseCallBack(response);
        if (response.result.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
            DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp = 0;
            DataManager.Instance.GetPlayerData.setHeroTeam(Dorvimex.Game.Entity.HeroTeamType.ArenaDefence, response.arenaDefendTeam);
        }
        else
        {
            this.showGOPResultCode(response.result);
            return;
        }
	}

}
