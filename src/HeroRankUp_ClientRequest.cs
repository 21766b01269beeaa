/*
 * Raises one hero's rank. The local GOP must succeed before the request is sent with the caller's
 * success action. On a successful reply the base handler runs first. The hero's rank is then read
 * from player data and logged to Google Analytics with four dimensions and an item count metric.
 * Failures go to the error handler.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

/// <summary>
/// 英雄 升級 階
/// </summary>
public class HeroRankUp_ClientRequest : ClientRequestBaseClass<HeroRankUpResponse>
{
    #region >>> Member variables
    private int m_heroId = 0;

    #endregion

    public HeroRankUp_ClientRequest(int heroId)
    {
        m_heroId = heroId;
    }

    public void DoGOp_SendRequest(System.Action rankUpSuccessAction)
    {
        HeroRankUpGOP gop = new HeroRankUpGOP(m_heroId);
        gop.execute(DataManager.Instance.GetPlayerData);

        if (!gop.result.IsGeneralSuccsess())
        {
            showGOP_result(gop);
            return;
        }

        HeroRankUpRequest request = new HeroRankUpRequest(m_heroId);
        List<System.Action> ActionList = new List<System.Action>();
        ActionList.Add(rankUpSuccessAction);

        sendRequest(request, ActionList);
    }

    protected override void receiveServerResponseCallBack(HeroRankUpResponse response)
    {
		if (response.result.IsGeneralSuccsess() == true)
		{
            base.receiveServerResponseCallBack(response);
            // The hero must already be in the dictionary under the reply's id.
            HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[response.heroId];
            // The dictionary from DataManager is extended with four keys, and Add throws if any of
            // them is already present.
            Dictionary<DimensionName, string> dicDimension = DataManager.Instance.GetDimensionDic();
            dicDimension.Add(DimensionName.ItemTypeID, response.heroId.ToString());
            dicDimension.Add(DimensionName.OPType, "HeroRankUpOperation");
            dicDimension.Add(DimensionName.Path, PathName.HeroRankUp.ToString());
            dicDimension.Add(DimensionName.FlowType, "Gain");
            Dictionary<MetricName, string> dicMetric = new Dictionary<MetricName, string>();
            dicMetric.Add(MetricName.ItemCount, "1");
            // The event value is the rank read after the base handler ran, with a label built from
            // the hero id.
            GoogleAnalyticsV4.instance.LogEvent("Hero",
                                                "RankUp",
                                                "HeroID:" + response.heroId,
                                                hero.rank,
                                                dicDimension,
                                                dicMetric);
		}
		else
		{
			handleResponseError();
			return;
		}
    }
}
