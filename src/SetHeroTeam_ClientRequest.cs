/*
 * Saves a hero team without a GOP. The team is first written into local player data and then sent
 * to the server. The reply is passed to the base handler without checking its result.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

/// <summary>
/// 英雄隊伍 set request
/// </summary>
public class SetHeroTeam_ClientRequest : ClientRequestBaseClass<SetHeroTeamResponse>
{
    private HeroTeamDBEntity m_saveHeroTeam = null;

    public SetHeroTeam_ClientRequest(HeroTeamDBEntity saveHeroTeam) {
        m_saveHeroTeam = saveHeroTeam;
    }

    #region Do GOP & Send request
    public void DoGOP_SendRequest()
    {
        // 不用給 GOP

        // 先改變表層data
        DataManager.Instance.GetPlayerData.setHeroTeam(m_saveHeroTeam.heroTeamType, m_saveHeroTeam, m_saveHeroTeam.heroTeamIndex);

        // 在傳給server 存
        SetHeroTeamRequest request = new SetHeroTeamRequest(m_saveHeroTeam);
        sendRequest(request);
    }

    protected override void receiveServerResponseCallBack(SetHeroTeamResponse response)
    {
        base.receiveServerResponseCallBack(response);
    }
    #endregion
}
