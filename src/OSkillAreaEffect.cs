/*
 * A timed pulse effect: after baseDelayTime it applies its attack entries to the units of one
 * effect target, then repeats every continousDelayTimeValue seconds until count pulses have fired,
 * and then destroys itself. Entries aimed at the caster or at all allies skip the timed pulses.
 * Init fires those entries once, through applySelfEffect. When singleRandom is set, each pulse
 * strikes one randomly chosen unit instead of every unit in the target list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class OSkillAreaEffect : OSkillBase
{

	/// <summary>
	/// Resolved in init against the skill input; its realValue is the gap between two pulses.
	/// </summary>
	public OSkillValue continousDelayTimeValue = new OSkillValue ();

	public int count = 1;

	/// <summary>
	/// Index into effectTargetList. If it is out of range, pulses still count and advance but hit
	/// nothing.
	/// </summary>
	public int effectTargetIndex;

	public float baseDelayTime;

	public float continousDelayTime;

	public bool singleRandom;

	/// <summary>
	/// Pulses fired so far. Once it reaches count, the next Update destroys the object.
	/// </summary>
	int realCount;

	/// <summary>
	/// aliveTime threshold for the next pulse. It starts at baseDelayTime and grows by one interval
	/// per pulse.
	/// </summary>
	float nextTime;

	public override void init (
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		HandleOSkillValue.handleValue(continousDelayTimeValue, skillInput, continousDelayTime);
		realCount = 0;
		nextTime = baseDelayTime;
		// Runs after base.init, so attackDataList is in place before the self and ally entries are
		// pulled out of it.
		applySelfEffect();
	}

	/// <summary>
	/// Applies buff or heal entries that carry a Self or BuffAllyAll hit type at once: to the
	/// caster, or to every unit on the caster's side. The camp is chosen by the caster's "Player"
	/// tag. Each applied entry is then replaced by a new OSkillFullData, so Update never sees it
	/// again.
	/// </summary>
	public void applySelfEffect()
	{
		for(int i =0;i<attackDataList.Count;i++)
		{
			if(attackDataList[i].applyBuffList.Count>0 || attackDataList[i].damage.damageType ==DamageType.Heal)
			{
				foreach(var type in  attackDataList[i].hit.hitTypes)
				{
					if(type == CollisionHitType.Self)
					{
						OnTriggerEnterFunction(caster, attackDataList[i]);
						attackDataList[i] = new OSkillFullData();
					}
					else if(type == CollisionHitType.BuffAllyAll)
					{
						//Caster is hero,mine is allies
						if(caster.tag == "Player")
						{
							foreach(var unit in BattleContorller.Instance.BattleHeroList)
							{
								OnTriggerEnterFunction(unit, attackDataList[i]);
							}
						}
						//Caster is enemy,mine is allies
						else
						{
							foreach(var unit in BattleContorller.Instance.BattleEnemyList)
							{
								OnTriggerEnterFunction(unit, attackDataList[i]);
							}
						}

						attackDataList[i] = new OSkillFullData();
					}
				}
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if(!isInit)
		{
			return;
		}
		if(ignoreTargetSelect)
		{
			return;
		}

		if(realCount < count)
		{
			// At most one pulse fires per frame. Example: baseDelayTime 0.5, interval 0.2, count 3
			// gives pulses once aliveTime passes 0.5, 0.7 and 0.9.
			if(aliveTime > nextTime)
			{
				if(!singleRandom)
				{
					if(this.effectTargetList.Count > effectTargetIndex)
					{
						List<BattleUnitController> targetList = effectTargetList[effectTargetIndex].GetEffectUnits(this.caster, this.skillInput);
						foreach(var data in attackDataList)
						{
							foreach(var singleTarget in targetList)
							{
								// Only the first hit type is checked. Entries led by Self or
								// BuffAllyAll are left to applySelfEffect.
								if(data.hit.hitTypes.Count>0 && data.hit.hitTypes[0] != CollisionHitType.Self && data.hit.hitTypes[0] != CollisionHitType.BuffAllyAll)
								{
									OnTriggerEnterFunction(singleTarget, data);
								}
							}

						}
					}

				}
				else
				{
					// As in the branch above, effectTargetIndex is range checked here.
					List<BattleUnitController> targetList = this.effectTargetList.Count > effectTargetIndex ? effectTargetList[effectTargetIndex].GetEffectUnits(this.caster, this.skillInput) : new List<BattleUnitController>();
					if(targetList.Count>0)
					{
						System.Random random=new System.Random();
						// One index is drawn per pulse and shared by every entry, so all entries
						// hit the same unit.
						int randomValue = random.Next(0,targetList.Count);//以0开始
						foreach(var data in attackDataList)
						{
							if(data.hit.hitTypes.Count>0 && data.hit.hitTypes[0] != CollisionHitType.Self && data.hit.hitTypes[0] != CollisionHitType.BuffAllyAll)
							{
								OnTriggerEnterFunction(targetList[randomValue], data);
							}
						}
					}
				}
				realCount ++;
				nextTime += continousDelayTimeValue.realValue;
			}
		}
		else
		{
			destroySelf();
		}
	}
}
