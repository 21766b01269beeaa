/*
 * Summons a hero with no local check before sending. The request goes out with an empty action
 * list, a true flag and the caller's callback. Only a successful reply changes local data. The
 * hero id is stored in a static field, SummonHeroGOP is applied, and a Summon event is logged with
 * the hero's star count. A failed reply goes to the error handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

/// <summary>
/// 召喚英雄
/// </summary>
public class SummonHero_ClientRequest : ClientRequestBaseClass<SummonHeroResponse>
{
    /// <summary>
    /// Static, so it holds the most recent successful summon across all instances.
    /// </summary>
    public static int SummonedHeroId = 0;

    private int m_heroId = 0;

    private System.Action<SummonHeroResponse> callback;

    public SummonHero_ClientRequest( int heroId, System.Action<SummonHeroResponse> callback )
    {
        m_heroId = heroId;
        this.callback = callback;
    }

    #region 召喚英雄
    public void DoGop_AndSendRequest()
    {
        SummonHeroRequest request = new SummonHeroRequest(m_heroId);
        List<System.Action> ActionList = new List<System.Action>();

        sendRequest(request, ActionList, true, callback);
    }

    protected override void receiveServerResponseCallBack(SummonHeroResponse response)
    {
		if( response.result.IsGeneralSuccsess() == true )
		{
			SummonedHeroId = response.heroId;
            // The GOP runs with the requested id, while the lookup below uses the reply's id and
            // needs that hero to be present in the dictionary.
            SummonHeroGOP gop = new SummonHeroGOP(m_heroId);
            gop.execute(DataManager.Instance.GetPlayerData);
            HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[response.heroId];

            //Google Analytic data
            Dictionary<DimensionName, string> dicDimension = DataManager.Instance.GetDimensionDic();
            dicDimension.Add(DimensionName.ItemTypeID, response.heroId.ToString());
            dicDimension.Add(DimensionName.OPType, "SummonHeroOperation");
            dicDimension.Add(DimensionName.Path, PathName.HeroSummon.ToString());
            GoogleAnalyticsV4.instance.LogEvent("Hero",
                                                "Summon",
                                                "HeroID:" + response.heroId,
                                                hero.star, 
                                                dicDimension);
		}
		else {
             handleResponseError();
             return; 
        }
    }
    #endregion
}
