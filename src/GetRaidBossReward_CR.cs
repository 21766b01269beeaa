/*
 * Claims the reward for a raid boss. DoGOP_SendRequest first runs GetRaidBossRewardGOP against the
 * local player data and sends the request, keyed by the boss key, only if that succeeds. Otherwise
 * the GOP result is shown as a text alert. The GOP is kept in the public gop field, so its result
 * can be read after the call.
 */
using System;
using System.Collections.Generic;

public class GetRaidBossReward_CR : ClientRequestBaseClass<Dorvimex.Game.Photon.Operations.GetRaidBossRewardResponse> {
	
	Dorvimex.Game.Entity.RaidBossDBEntity raidBoss;
	int shopLevel;
	
	Action<Dorvimex.Game.Photon.Operations.GetRaidBossRewardResponse> callback;
	
	public Dorvimex.Game.Entity.GetRaidBossRewardGOP gop;

	public GetRaidBossReward_CR(Dorvimex.Game.Entity.RaidBossDBEntity raidBoss, 
		Action<Dorvimex.Game.Photon.Operations.GetRaidBossRewardResponse> callback = null)
	{
		this.raidBoss = raidBoss;
		this.callback = callback;
	}

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		gop = new Dorvimex.Game.Entity.GetRaidBossRewardGOP(raidBoss);
		// The reward is applied to live data before the server confirms it.
		gop.execute(DataManager.Instance.GetPlayerData);

		if(Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(gop.result))
		{
			Dorvimex.Game.Photon.Operations.GetRaidBossRewardRequest req = new Dorvimex.Game.Photon.Operations.GetRaidBossRewardRequest(raidBoss.bossKey);
			sendRequest(req, new List<Action>(), false, callback); 
		}
		else
		{
			//client 端錯誤, 顯示錯誤訊息
			TextAlertSystem.Instance.Show(gop.result, 1.5f);
		}
	}
	
	protected override void receiveServerResponseCallBack (Dorvimex.Game.Photon.Operations.GetRaidBossRewardResponse response)
	{
		// The base handler runs before the result check, so it also runs on failure, and
		// handleResponseError follows it in that case.
		base.receiveServerResponseCallBack(response);

		if (Dorvimex.Game.Utilities.GOPResultCodeExtension.IsGeneralSuccsess(response.resultCode))
		{
			//result is OK
		}
		else
		{
			//result error 
			handleResponseError();
			return;
		}
	}
}
