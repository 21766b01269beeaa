/*
 * Raises one hero's star level. A local GOP checks and applies the change, and failures are shown
 * without sending. A successful reply runs the base handler and then logs a StarUp event. That
 * event's value is the hero's star count, with three dimensions and no metric. A failed reply goes
 * to the error handler.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System.Collections.Generic;

public class HeroStarUp_ClientRequest : ClientRequestBaseClass<HeroStarUpResponse>
{
    private int m_heroId = 0;

    public HeroStarUp_ClientRequest(int heroId)
    {
        m_heroId = heroId;
    }


	public void DoGop_AndSendRequest( System.Action starUpSuccessAction )
	{
		HeroStarUpGOP gop = new HeroStarUpGOP(m_heroId);
		gop.execute(DataManager.Instance.GetPlayerData);

		if( !gop.result.IsGeneralSuccsess() )
		{
			showGOP_result( gop );
			return;
		}

        HeroStarUpRequest request = new HeroStarUpRequest(m_heroId);
        List<System.Action> ActionList = new List<System.Action>();
		ActionList.Add( starUpSuccessAction );

        sendRequest(request, ActionList);
	}

    protected override void receiveServerResponseCallBack(HeroStarUpResponse response)
    {
		if (response.result.IsGeneralSuccsess() == true)
		{
			base.receiveServerResponseCallBack(response);
            // The hero must already exist under the reply's id.
            HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[response.heroId];
            Dictionary<DimensionName, string> dicDimension = DataManager.Instance.GetDimensionDic();
            dicDimension.Add(DimensionName.ItemTypeID, response.heroId.ToString());
            dicDimension.Add(DimensionName.OPType, "HeroStarUpOperation");
            dicDimension.Add(DimensionName.Path, PathName.HeroStarUp.ToString());
            // Unlike the rank-up event, no FlowType dimension and no metric are added here.
            GoogleAnalyticsV4.instance.LogEvent("Hero",
                                                "StarUp",
                                                "HeroID:" + response.heroId,
                                                hero.star,
                                                dicDimension);
		}
		else
		{
			handleResponseError();
			return;
		}
    }
}
