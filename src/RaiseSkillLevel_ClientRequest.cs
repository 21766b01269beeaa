/*
 * Raises one skill of one hero by a single level. The GOP step runs locally, reacts to two failure
 * codes, and on success runs the caller's action and, unless told not to, SendRequest. The GOP is
 * kept in a field because the response handler reads its gold total. For that reason the GOP step
 * must run on this instance before a reply is handled. A reply with any failed tuple goes to the
 * error handler. Otherwise two analytics events are logged and the base handler runs last.
 */
using UnityEngine;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

/// <summary>
/// 升級技能
/// </summary>
public class RaiseSkillLevel_ClientRequest : ClientRequestBaseClass<RaiseSkillLevelResponse>
{
    #region >>> Member variables

    private int m_heroId = 0;
    private int m_skillId = 0;

    #endregion

    public RaiseSkillLevel_ClientRequest(int heroId, int skillId)
    {
        m_heroId = heroId;
        m_skillId = skillId;
    }
	/// <summary>
	/// Set by DoGop_AndSendRequest and read back in the response handler for the gold cost.
	/// </summary>
	RaiseSkillLevelGOP gop;

	public void DoGop_AndSendRequest( System.Action GopSuccessAction, bool sendRequestAfterDoGop = true )
    {
        int levelUpCount = 1;

        gop = new RaiseSkillLevelGOP(m_heroId, m_skillId, levelUpCount);
        gop.execute(DataManager.Instance.GetPlayerData);

        if (!gop.result.IsGeneralSuccsess())
        {
            // Too few items: the result is shown and the hero panel's not-enough handler runs.
            if (gop.result == GameOPResultCode.NoSufficentItems)
            {
                showGOP_result(gop);
                UI_HeroDetailPanel.Instance.itemNotEnoughAction();
            }
            else if (gop.result == GameOPResultCode.SkillCannotExceedMaxLevel)
            {
                // At max level the alert lasts 1.5 and shows the limit for the next level, e.g. a
                // skill at level 4 passes 5 to getLvLimitValue. Any other failure code shows
                // nothing.
                HeroSkillExcelEntity skillExcelEntity = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(m_skillId);
				TextAlertSystem.Instance.Show(gop.result, 1.5f, skillExcelEntity.getLvLimitValue(gop.targetSkill.level + levelUpCount).ToString() );
            }
        }
        else
        {
			if( GopSuccessAction != null )
				GopSuccessAction.Invoke();
			
			// Passing false applies the local change now and leaves SendRequest for the caller to
			// invoke later.
			if(sendRequestAfterDoGop == true )
				SendRequest();
        }
    }

	public void SendRequest()
	{
		int levelUpCount = 1;
		List<DorvimexTuple<int, int>> paramList = new List<DorvimexTuple<int, int>>();

		// One (skill id, 1) pair, matching the single level applied locally.
		paramList.Add(new DorvimexTuple<int, int>(m_skillId, levelUpCount));

		RaiseSkillLevelRequest request = new RaiseSkillLevelRequest(m_heroId, paramList);
		sendRequest(request);
	}

    protected override void receiveServerResponseCallBack(RaiseSkillLevelResponse response)
    {
        // The first failed tuple goes to the error handler, so no analytics event is logged and
        // the base handler is skipped.
        foreach (var tuple in response.resultTupleList)
        {
            if (!tuple.item3.IsGeneralSuccsess())
            {
                handleResponseError();
                return;
            }
        }

        // Add GA
        HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[m_heroId];
        HeroSkillExcelEntity skillExcelEntity = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(m_skillId);

        // Dictionary
        Dictionary<DimensionName, string> dicDimension = DataManager.Instance.GetDimensionDic();
        Dictionary<MetricName, string> dicMetric = new Dictionary<MetricName, string>();
        dicDimension.Add(DimensionName.Path, PathName.HeroSkillUp.ToString());
        dicDimension.Add(DimensionName.ItemTypeID, hero.heroId.ToString());
        dicDimension.Add(DimensionName.OPType, "RaiseSkillLevelOperation");

        // A copy, so FlowType Gain goes only into the first event, and Delete can be added to the
        // original for the second.
        Dictionary<DimensionName, string> dicDimensionGain = new Dictionary<DimensionName, string>(dicDimension);
        dicDimensionGain.Add(DimensionName.FlowType, "Gain");
        // Ends as the key of the last skillDict entry holding this skill, staying 0 when none
        // match. Keys 0, 1 and 2 pick the three skill metrics; any other key picks the passive
        // metric.
        int skillIndex = 0;
        foreach (var pair in hero.skillDict)
        {
            if (pair.Value.skillId == m_skillId)
                skillIndex = pair.Key;
        }
        if (skillIndex == 0)
            dicMetric.Add(MetricName.HeroSkill1Level, 1.ToString());
        else if (skillIndex == 1)
            dicMetric.Add(MetricName.HeroSkill2Level, 1.ToString());
        else if (skillIndex == 2)
            dicMetric.Add(MetricName.HeroSkill3Level, 1.ToString());
        else
            dicMetric.Add(MetricName.HeroPPassiveLevel, 1.ToString());
        GoogleAnalyticsV4.instance.LogEvent("Hero",
                                            "SkillUp",
                                            "HeroId:" + hero.heroId,
                                            1,
                                            dicDimensionGain,
                                            dicMetric);

        dicDimension.Add(DimensionName.FlowType, "Delete");
        List<ItemDBEntity> currencyList = new List<ItemDBEntity>();
        // The cost entry pairs the skill's cost item id with the GOP's totalGold.
        ItemDBEntity goldCost = new ItemDBEntity(skillExcelEntity.levelUpCostItem, gop.totalGold);
        currencyList.Add(goldCost);
        dicMetric = Utility.GetMetricDicByItemList(currencyList, false);
        GoogleAnalyticsV4.instance.LogEvent("Hero",
                                            "SkillUp",
                                            "HeroId:" + hero.heroId,
                                            1,
                                            dicDimension,
                                            dicMetric);

        base.receiveServerResponseCallBack(response);
    }
}
