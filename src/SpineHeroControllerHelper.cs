/*
 * Holds a unit's normal-attack effect points and its list of monster attacks, and turns an attack
 * event into a skill cast. setAttackEffects fills both lists. AddAtkIndex moves a cyclic cursor
 * forward, and StartIndexNormalAtk casts the attack the cursor held before that move, either
 * through OSkillController as a normal attack or through the parent's skillTrigger.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

[System.Serializable]
public class NormalAttack {
	public Transform atkEffectPoint;		// Where EffectPoint	
}

[System.Serializable]
public class TypeEffect {
	public AttributeType type;
	/// <summary>
	/// Defaults to 100 when not set in the inspector.
	/// </summary>
	public float value = 100f;
}

public class SpineHeroControllerHelper {
		
	public BattleUnitController m_colliderParent;
	public List<NormalAttack> normalAttackList = new List<NormalAttack>();

	// Add MonsterAttackList support
	public List<MonsterAttack> monsterAttackList = new List<MonsterAttack>();

	int m_nowAtkIndex = 0;						// For check index nowAtk to add.
	int lastAtkIndex = 0;						// For check index lastAtk to cast.

	/// <summary>
	/// The entry the cursor points at now, which will be cast after the next AddAtkIndex.
	/// </summary>
	public MonsterAttack NextMonsterAttack{
		get{
			return monsterAttackList[m_nowAtkIndex];
		}
	}
		
	public void StartNormalAtk(){
		// 開始普通攻擊
		if ( normalAttackList != null && normalAttackList.Count > 0 ) {
			for ( int i = 0; i < normalAttackList.Count; i++ ) {
				StartIndexNormalAtk( i );
			}
		}
	}

	// Add index number of nowAtk.
	public void AddAtkIndex(){
		
		lastAtkIndex = m_nowAtkIndex;
		// With three attacks the cursor runs 0, 1, 2, 0. lastAtkIndex keeps the value from before
		// the step. An empty monsterAttackList would make the modulo divide by zero.
		m_nowAtkIndex = ( m_nowAtkIndex + 1 ) % monsterAttackList.Count;
	}

	/// <summary>
	/// The same monster attack (at lastAtkIndex) is used for every effect point, and the effect
	/// point's index is passed as triggerGems. Attacks with an empty prefabName are skipped.
	/// </summary>
	public void StartIndexNormalAtk( int index ) {
		if ( m_colliderParent.IsDead ) {
			return;
		}
		if ( normalAttackList != null && index < normalAttackList.Count ) { 
			NormalAttack atkEffect = normalAttackList [index];

			MonsterAttack monsterAttack = monsterAttackList[lastAtkIndex];


			if (monsterAttack.prefabName != string.Empty) {
				HeroSkillDBEntity data = new HeroSkillDBEntity ();
				HeroSkillExcelEntity subData = new HeroSkillExcelEntity ();
				subData.skillFunctionName = monsterAttack.prefabName;
				subData.skillParams = new List<int>();
				data.excelData = subData;
				if(monsterAttack.skillType == MonsterAttack.SkillType.NormalAttack){
					OSkillInput input = new OSkillInput ();
					input.skillEntity = data;
					input.triggerType = OSkillTriggerType.NormalAttack;
					input.triggerGems = index;
					input.isCastingRight = this.m_colliderParent.IsFacingRight;

					// Only player-camp units pass the current chain count into the normal attack
					// input.
					if ((m_colliderParent.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER) && ChainTextController.Instance != null) {
						input.chain = ChainTextController.Instance.Chain;
					}
					OSkillBase effSkill = OSkillController.Instance.realNormalAttack(m_colliderParent, input);
					if(effSkill!=null){
						effSkill.onSkillTrigger();
					}
				} else {
					m_colliderParent.skillTrigger();
				}
			}
		}
	}

	public void EndNormalAttack(){
		if ( normalAttackList != null ) {
			for ( int i = 0; i < normalAttackList.Count; i++ ) {
				EndIndexNormalAtk( i );
			}
		}
	}

	public void EndIndexNormalAtk( int index ) {
		if ( normalAttackList != null && index < normalAttackList.Count ) {


			NormalAttack atkEffect = normalAttackList [index];
		}
	}
		
	public void setAttackEffects(List<NormalAttack> attackEffectList,List<MonsterAttack> monsterAttackList){
			this.normalAttackList = new List<NormalAttack> (attackEffectList);
			// A null list, or an empty list while OSkillController exists, is replaced by a single
			// attack built from normalAttackPrefabName. Otherwise both lists are copied, so later
			// changes to the caller's lists do not affect this helper.
			if (monsterAttackList == null || (monsterAttackList.Count == 0 && OSkillController.Instance != null)) {
				this.monsterAttackList = new List<MonsterAttack>();
				MonsterAttack m = new MonsterAttack(OSkillController.Instance.normalAttackPrefabName);
				this.monsterAttackList.Add(m);
			} else {
				this.monsterAttackList = new List<MonsterAttack> (monsterAttackList);
			}


	}
		
	public void InactiveAllAtkCollider(){
	}
}
