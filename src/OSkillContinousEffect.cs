/*
 * A timed pulse effect like OSkillAreaEffect. In the non-random mode, each pulse collects the
 * units inside a circle around the object's own position and applies each entry to those units
 * that are not on the caster's tag. If an entry strikes no such unit, it is applied with a null
 * target, which the code marks as a position hit. Buff and heal entries for Self or BuffAllyAll
 * are applied once at init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
public class OSkillContinousEffect : OSkillBase
{
	public OSkillValue continousDelayTimeValue = new OSkillValue ();

	public int count = 1;

	public int effectTargetIndex;

	public float baseDelayTime;

	public float continousDelayTime;

	public bool singleRandom;

	//Single bomb addition
	public int bombCount;
	int realCount;
	float nextTime;

	float singleBombRange;

	bool hitEnemy;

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
		// Reads the root's first effect target, not effectTargetIndex. Example: effectRange 6 and
		// bombCount 3 give a radius of 1.
		singleBombRange = skillRoot.effectTargetList[0].effectRange / (bombCount*2);
		applySelfEffect();
	}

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

	/// <summary>
	/// Returns one entry per 2D collider overlapping the circle. A collider without a
	/// BattleUnitController adds a null entry, which Update skips.
	/// </summary>
	public List<BattleUnitController> getTarget(Vector3 center, float radius)
	{
		List<BattleUnitController> targetList = new List<BattleUnitController> ();
		Collider2D[] colliders = Physics2D.OverlapCircleAll (new Vector2 (center.x, center.y), radius);
		for (int i=0; i<colliders.Length; ++i) {
			targetList.Add(colliders[i].gameObject.GetComponent<BattleUnitController>());
		}
		return targetList;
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
			if(aliveTime > nextTime)
			{
				if(!singleRandom)
				{
					// Here effectTargetIndex only gates the pulse; the units come from the physics
					// circle, not from that effect target.
					if(this.effectTargetList.Count > effectTargetIndex)
					{
						foreach(var data in attackDataList)
						{
							hitEnemy = false;
							var target = getTarget(this.transform.position,singleBombRange);
							foreach(var singleTarget in target)
							{
								// Nulls and units sharing the caster's tag are skipped, so an
								// entry never lands on the caster's own side.
								if(singleTarget != null && singleTarget.gameObject.tag != this.caster.gameObject.tag && data.hit.hitTypes.Count>0 && data.hit.hitTypes[0] != CollisionHitType.Self && data.hit.hitTypes[0] != CollisionHitType.BuffAllyAll)
								{
									OnTriggerEnterFunction(singleTarget, data);
									// hitEnemy is reset per entry, so each entry decides its own
									// position-hit fallback.
									hitEnemy = true;
								}
							}
							if(target.Count==0 || hitEnemy == false) // If No Enemies got hit, then hit a position.
							{
								if(data.hit.hitTypes.Count>0 && data.hit.hitTypes[0] != CollisionHitType.Self && data.hit.hitTypes[0] != CollisionHitType.BuffAllyAll)
								{
									OnTriggerEnterFunction(null, data);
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
				// Counting and scheduling match OSkillAreaEffect: one pulse per frame at most,
				// spaced by continousDelayTimeValue.realValue.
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
