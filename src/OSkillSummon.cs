/*
 * Spawns a minion in the caster's camp at this object's position and kills it after liveTime
 * seconds. If summonMonsterID is below 1, the minion copies the caster. Otherwise it is built from
 * the monster table entry. Either way, the stats are scaled by the percentage parameters. Nothing
 * is spawned without a caster, a table entry or a prefab.
 */
using UnityEngine;

public class OSkillSummon : OSkillCreatorBase 
{
	public int summonMonsterID =0;

	public UnitDataParameters unitDataParameters = new UnitDataParameters();

	public OSkillValue liveTime = new OSkillValue();

	public override void init (
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		// Parameters and liveTime are resolved before any realValue is read below.
		unitDataParameters.recieveRealSkillData(skillInput);
		HandleOSkillValue.handleValue(liveTime, skillInput, 0.0f);
		if(caster != null)
		{
			string prefabName = string.Empty;
			BattleUnitData unitData ;
			if(summonMonsterID<1)
			{
				prefabName = caster.Unit.Data.m_prefabName;
				 // Stats are scaled as percentages. Example: MaxHP 1000 with hpPercent 50 gives
				 // RoundToInt(500) = 500 HP. The caster's attack speed is kept unscaled.
				 unitData = new BattleUnitData(-1,
													caster.Unit.Data.m_name,
													Mathf.RoundToInt(caster.Unit.MaxHP * unitDataParameters.hpPercent.realValue*0.01f),
				                              caster.Unit.Atk * unitDataParameters.atkPercent.realValue*0.01f,
				                              caster.Unit.Def * unitDataParameters.defPercent.realValue*0.01f,
				                              caster.Unit.Agi * unitDataParameters.agiPercent.realValue*0.01f,
					                          caster.Unit.Dex * unitDataParameters.dexPercent.realValue*0.01f,
				                              caster.Unit.Res * unitDataParameters.resPercent.realValue*0.01f,
												caster.Unit.AtkSpeed,
				                              caster.Unit.Data.attackEffectList);
				unitData.fightData = caster.Unit.Data.fightData;
				unitData.m_size =unitDataParameters.size.realValue*0.01f;
			}
			else
			{
				var mon = Dorvimex.Game.Entity.MonsterExcelManager.Instance.GetDataByID(summonMonsterID);
				if(mon== null)
				{
					return;
				}
				prefabName = mon.prefab;
					// A table monster gets attack speed 1 but still takes the caster's
					// attackEffectList.
					unitData = new BattleUnitData(mon.id,
					                              mon.getName,
												Mathf.RoundToInt(mon.Life* unitDataParameters.hpPercent.realValue*0.01f),
				                              mon.Atk * unitDataParameters.atkPercent.realValue*0.01f,
				                              mon.Def * unitDataParameters.defPercent.realValue*0.01f,
				                              mon.Agi * unitDataParameters.agiPercent.realValue*0.01f,
					                          mon.Dex * unitDataParameters.dexPercent.realValue*0.01f,
				                              mon.Res * unitDataParameters.resPercent.realValue*0.01f,
				                              1,
				                              caster.Unit.Data.attackEffectList);
				// size is a percentage too, so 100 gives m_size 1.
				unitData.m_size =unitDataParameters.size.realValue*0.01f;
			}
			var prefabObj = GameplayPrefabHandler.getCharacterPrefab(prefabName);
			if(prefabObj != null)
			{
				// The minion joins the caster's camp, whichever monster it was built from.
				BattleUnitController summon = BattleContorller.Instance.createMinion(caster.BattleUnitCamp,prefabObj, unitData ,this.transform.position);
				summon.DeadAfterTime(liveTime.realValue);
			}
		}

	}

}
