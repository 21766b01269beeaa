/*
 * Shows one numbered battle from a summit arena record as two side panels, attacker and defender.
 * For battle index n it takes three heroes from each side's hero map, in enumeration order,
 * starting at n times HEROES_PER_TEAM. Clicking detail opens the analysis popup for that same
 * battle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class PVPRecordDetail_SItem : MonoBehaviour {
	public Text txtFightIndex;
	public PVPRecordDetail_SItem_OneSide attackSide;
	public PVPRecordDetail_SItem_OneSide defenderSide;
	private SummitArenaRecordDBEntity pvpRecord;
	private int battleIndex;

	public void init(SummitArenaRecordDBEntity record, int index)
	{
		pvpRecord = record;
		battleIndex = index;
		// The text key is one-based, so index 0 looks up Summit_FightIndex_1.
		txtFightIndex.text = PanelContentExcelManager.GetContentText("Summit_FightIndex_" + (1 + index).ToString());
		// 左边
		int i, idx;
		List<PartialHeroData> offenseList = new List<PartialHeroData>();
		List<PartialHeroData> offenderList = new List<PartialHeroData>();
		foreach (KeyValuePair<PartialHeroData, SingleHeroFightData> item in record.playerHeroes)
		{
			offenderList.Add(item.Key);
		}
		for (i = 0; i < 3; i++)
		{
			// Example: with HEROES_PER_TEAM of 3, battle index 1 takes entries 3, 4 and 5. The
			// list must be long enough or the indexer throws.
			idx = index * (GameDefinitions.Instance.HEROES_PER_TEAM) + i;
			offenseList.Add(offenderList[idx]);
		}
		// winLoseList holds the attacker's result for each battle, so the defender panel below
		// gets its negation.
		attackSide.init(record.winLoseList[index], record.attackerPartialData, offenseList);

		// 右边
		List<PartialHeroData> deffenseList = new List<PartialHeroData>();
		List<PartialHeroData> defenderList = new List<PartialHeroData>();
		foreach (KeyValuePair<PartialHeroData, SingleHeroFightData> item in record.enemyHeroes)
		{
			defenderList.Add(item.Key);
		}
		for (i = 0; i < 3; i++)
		{
			idx = index * (GameDefinitions.Instance.HEROES_PER_TEAM) + i;
			deffenseList.Add(defenderList[idx]);
		}
		defenderSide.init(!(record.winLoseList[index]), record.defenderPartialData, deffenseList);
	}

	/// <summary>
	/// Uses the record and index saved by init, so init must have run first.
	/// </summary>
	public void onClick_Detail()
	{
		UI_AnalysisPopUp.Instance.setData(pvpRecord, BattleContorller.GameMode.SummitPVP, battleIndex, false);
		UI_AnalysisPopUp.Instance.Show();
	}
}
