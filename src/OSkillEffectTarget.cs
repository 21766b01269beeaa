/*
 * Picks the battle units a skill effect hits and keeps each caster's chosen targets between calls.
 * GetTarget resolves the required count, drops dead or destroyed units from the caster's cached
 * list, then tops it up from the hero or enemy list through GetOneUnitFromListByCondition under
 * the multi-target constraint. GetEffectUnits returns those targets directly when effectRange is
 * zero. Otherwise GetTargetAnchorList turns the targets into x anchors, GetRangeCenterList turns
 * the anchors into centers, and every unit on the chosen side within half the range of any center
 * is collected. ClearNowTargets empties a known caster's cache so the next GetTarget call
 * reselects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class OSkillEffectTarget
{
	public enum TargetSelectCondition
	{
		Random,
		HPMax,
		HPMin,
		All,
		Self,
		None,
		NearestTargetByOffset
	}
	public enum Side
	{
		Enemy,
		Ally
	}
	public enum MultiTargetConstraint
	{
		NoConstraint,
		ForceSameTarget,
		PreferDifferentTarget,
		ForceDifferentTarget
	}
	public Side side;
	public TargetSelectCondition targetSelectCondition;
	public float conditionOffset = 0.0f;
	public int defaultTargetNum = 1;
	public OSkillValue targetNumValue = new OSkillValue();
	public MultiTargetConstraint multiTargetConstraint;
	public float effectRange;

	/// <summary>
	/// Targets chosen by earlier GetTarget calls, kept per caster so each caster keeps its targets
	/// until they die or the list is cleared.
	/// </summary>
	protected Dictionary<BattleUnitController, List<BattleUnitController>> nowTargets = new Dictionary<BattleUnitController, List<BattleUnitController>>();

	/// <summary>
	/// Only casters already in the dictionary are reset; an unknown caster gets its entry on its
	/// first GetTarget call.
	/// </summary>
	public void ClearNowTargets(BattleUnitController caster){
		if (nowTargets.ContainsKey(caster)) {
			nowTargets [caster] = new List<BattleUnitController> ();
	 	}
	}

	public List<BattleUnitController> GetTarget(BattleUnitController caster, OSkillInput skillInput = null)
	{

		// Runs before realValue is read below as the number of targets needed, with
		// defaultTargetNum passed in.
		HandleOSkillValue.handleValue (targetNumValue, skillInput, defaultTargetNum);
		if (nowTargets.ContainsKey (caster)) {
			// Dead, null or destroyed units are dropped here so the code below can replace them.
			nowTargets [caster].RemoveAll (unit => 
				unit == null || unit.gameObject == null || unit.IsDead
			);
		} else {
			nowTargets.Add (caster, new List<BattleUnitController> ());
		}

		// Reselection happens when the cache holds too few units, or always for a ranged effect.
		// Example: with realValue 2, two cached live targets and effectRange 0, the cached list is
		// returned unchanged.
		if (nowTargets[caster].Count<targetNumValue.realValue || effectRange>0) {
			//need more target
			List<BattleUnitController> lookForUnits = new List<BattleUnitController> ();
			List<BattleUnitController> newTargetList = new List<BattleUnitController> ();
			//find possible targets
			if (targetSelectCondition == TargetSelectCondition.Self) {
				// Self returns a new list holding the caster realValue times and does not touch
				// the cache; realValue 3 gives three entries that are all the caster.
				for(int i=0;i<targetNumValue.realValue;i++)
					newTargetList.Add (caster);
				return newTargetList;
			}
			else if (side == Side.Enemy && caster.BattleUnitCamp==BattleUnitController.UnitCamp.PLAYER ||
				side == Side.Ally && caster.BattleUnitCamp==BattleUnitController.UnitCamp.ENEMY) {
				// A player targeting enemies or an enemy targeting allies draws from the enemy
				// list; every other combination uses the hero list.
				lookForUnits = new List<BattleUnitController> (BattleContorller.Instance.BattleEnemyList);
			}
			else{
				lookForUnits = new List<BattleUnitController> (BattleContorller.Instance.BattleHeroList);
			}
			if (multiTargetConstraint == MultiTargetConstraint.PreferDifferentTarget
				|| multiTargetConstraint == MultiTargetConstraint.ForceDifferentTarget) {
				// Already cached targets are removed from the candidates so the different-target
				// constraints do not pick them again.
				lookForUnits.RemoveAll (unit => nowTargets[caster].Contains(unit));
			}
			// Surviving cached targets stay at the front and new picks are appended after them.
			newTargetList.AddRange (nowTargets [caster]);
			//select targets by condition
			switch (targetSelectCondition) {
			case TargetSelectCondition.Random:
			case TargetSelectCondition.HPMax:
			case TargetSelectCondition.HPMin:
			case TargetSelectCondition.NearestTargetByOffset:
				// With no candidates, the result is just the surviving cached targets, even if
				// there are fewer than needed.
				if (lookForUnits.Count > 0) {
					int targetsCount = newTargetList.Count;
					if(multiTargetConstraint == MultiTargetConstraint.PreferDifferentTarget
						|| multiTargetConstraint == MultiTargetConstraint.ForceDifferentTarget){
						// Each pick is removed from this working copy. When the copy runs out,
						// PreferDifferentTarget refills it and allows repeats, while
						// ForceDifferentTarget stops short. Example: 3 needed and candidates A and
						// B: Prefer yields A, B and one repeat; Force yields A and B.
						List<BattleUnitController> lookForUnitsForDiff = new List<BattleUnitController>(lookForUnits);
						while(targetsCount < targetNumValue.realValue){
							BattleUnitController unit = GetOneUnitFromListByCondition (lookForUnitsForDiff, caster.BattleUnitCamp);
							if (unit != null) {
								lookForUnitsForDiff.Remove (unit);
								newTargetList.Add (unit);
								targetsCount++;
								if(lookForUnitsForDiff.Count==0){
									if(multiTargetConstraint == MultiTargetConstraint.PreferDifferentTarget)
										lookForUnitsForDiff = new List<BattleUnitController>(lookForUnits);
									else
										break;
								}
							}
						}
					}
					else{
						while (targetsCount < targetNumValue.realValue) {
							// NoConstraint picks from the full list each time, so units can
							// repeat. ForceSameTarget picks only while the list is empty, then
							// copies entry 0. The count advances even when a pick returns null, so
							// the result can fall short.
							if (multiTargetConstraint == MultiTargetConstraint.NoConstraint || newTargetList.Count == 0) {
								BattleUnitController unit = GetOneUnitFromListByCondition (lookForUnits, caster.BattleUnitCamp);
								if (unit != null) {
									newTargetList.Add (unit);
								}
							} else {
								//MultiTargetConstraint.ForceSameTarget
								BattleUnitController unit = newTargetList [0];
								newTargetList.Add (unit);
							}
							targetsCount++;
						}
					}

				}
				break;
			case TargetSelectCondition.All:
				// This replaces the list built above with every candidate, so the target count and
				// the surviving cached targets are ignored.
				newTargetList = lookForUnits;
				break;
			}

			// The result becomes the caster's cache and is returned below.
			nowTargets [caster] = newTargetList;
		}
		return nowTargets[caster];
	}

	/// <summary>
	/// Gets the effect units. if (range==0), GetEffectUnits==GetTarget, else, will return the range effect unit
	/// </summary>
	/// <returns>The effect units.</returns>
	/// <param name="caster">Caster.</param>
	/// <param name="skillInput">Skill input.</param>
	public List<BattleUnitController> GetEffectUnits(BattleUnitController caster, OSkillInput skillInput = null)
	{
		List<BattleUnitController> effectUnits = new List<BattleUnitController>();
		if (effectRange == 0)
		{
			// For any condition other than Self this is the cached list object itself, so a
			// caller's edits show up in later GetTarget calls.
			effectUnits = GetTarget (caster, skillInput);
		}
		else
		{
			List<float> rcList = GetRangeCenterList (caster, skillInput);
			// Player casters with Ally and enemy casters with Enemy scan heroes, which is the
			// reverse of the mapping GetTarget uses.
			if ((caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER && side == Side.Ally) ||
				(caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY && side == Side.Enemy))
			{
				foreach (BattleUnitController unit in BattleContorller.Instance.BattleHeroList)
				{
					// A unit counts when its nearer edge falls inside the half-range. Example:
					// range 4, center 10, width 2: x=13 gives 3-1=2, which is not below 2, so it
					// is excluded; x=12.9 gives 1.9, so it is included.
					if (rcList.Exists (rc => Mathf.Abs(rc - unit.transform.localPosition.x)-unit.Width/2 <effectRange*0.5f)) {
						effectUnits.Add (unit);
					}
				}
			}
			else
			{
				foreach (BattleUnitController unit in BattleContorller.Instance.BattleEnemyList)
				{
					if (rcList.Exists (rc => Mathf.Abs(rc - unit.transform.localPosition.x)-unit.Width/2<effectRange*0.5f)) {
						effectUnits.Add (unit);
					}
				}
			}
		}

		return effectUnits;
	}

	public List<float> GetRangeCenterList(BattleUnitController caster, OSkillInput skillInput = null)
	{
		List<TargetAnchorAndOffset> anchorAndOffsetList = GetTargetAnchorList (caster, skillInput);
		List<float> rcList = new List<float>();
		foreach (TargetAnchorAndOffset anchorAndOffset in anchorAndOffsetList) {
			// Anchors without a unit are skipped; GetTargetAnchorList can produce them when no
			// front unit exists.
			if (anchorAndOffset != null && anchorAndOffset.anchorUnit != null) {
				rcList.Add (anchorAndOffset.anchorUnit.transform.localPosition.x+anchorAndOffset.offset);
			}
		}
		return rcList;
	}

	public List<TargetAnchorAndOffset> GetTargetAnchorList(BattleUnitController caster, OSkillInput skillInput = null)
	{
		List<BattleUnitController> units = GetTarget (caster, skillInput);
		List<TargetAnchorAndOffset> anchorUnitList = new List<TargetAnchorAndOffset>();
		if (units.Count > 0) {
			foreach (BattleUnitController unit in units) {
				// Each target anchors a range centered on its own x.
				anchorUnitList.Add (new TargetAnchorAndOffset(unit, 0));
			}
		}
		else if (effectRange > 0) {
			// With no targets, the range sits against the rightmost hero's right edge and shifts
			// half the range right for Enemy or left for Ally. Example: hero x=5, width 2, range
			// 4, Enemy gives offset 3 and center 8.
			if (caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER) {
				BattleUnitController centerUnit = BattleContorller.Instance.MostRightHeroUnit;
				float offset = ((side == Side.Ally)?(-1):1)*effectRange*0.5f;
				if (centerUnit != null) {
					offset+=centerUnit.Width*0.5f;
				}
				anchorUnitList.Add (new TargetAnchorAndOffset(centerUnit, offset));
			}
			else {
				// Mirror of the player case, using the leftmost enemy's left edge; Enemy shifts
				// left and Ally shifts right.
				BattleUnitController centerUnit = BattleContorller.Instance.MostLeftEnemy;
				float offset= ((side == Side.Ally)?1:(-1))*effectRange*0.5f;
				if (centerUnit != null) {
					offset+=centerUnit.Width*(-0.5f);
				}
				anchorUnitList.Add (new TargetAnchorAndOffset(centerUnit,offset));
			}
		}
		return anchorUnitList;
	}

	/// <summary>
	/// Returns null for All, Self and None, and for an empty list in the HP and nearest cases.
	/// </summary>
	public BattleUnitController GetOneUnitFromListByCondition(List<BattleUnitController> unitList, BattleUnitController.UnitCamp casterCamp)
	{
		switch (targetSelectCondition) {
		case TargetSelectCondition.Random:
			// Integer Random.Range excludes its upper bound, so every index from 0 to Count-1 can
			// be chosen.
			return unitList [UnityEngine.Random.Range (0, unitList.Count)];
		case TargetSelectCondition.NearestTargetByOffset:
			if (unitList.Count > 0) {
				BattleUnitController nearestUnit = unitList [0];
				if (casterCamp == BattleUnitController.UnitCamp.PLAYER) {
					BattleUnitController anchorUnit = BattleContorller.Instance.MostRightHeroUnit;
					if (anchorUnit != null) {
						// The anchor is the rightmost hero's right edge plus conditionOffset, and
						// the unit whose x is closest to it wins. On ties, or when there is no
						// anchor unit, the first unit is kept.
						float anchorX = anchorUnit.transform.localPosition.x + anchorUnit.Width * 0.5f+conditionOffset;
						float distance = Mathf.Abs (nearestUnit.transform.localPosition.x - anchorX);
						for (int i = 1; i < unitList.Count; i++) {
							if (Mathf.Abs (unitList [i].transform.localPosition.x - anchorX) < distance) {
								nearestUnit = unitList [i];
								distance = Mathf.Abs (unitList [i].transform.localPosition.x - anchorX);
							}
						}
					}
				} else {
					BattleUnitController anchorUnit = BattleContorller.Instance.MostLeftEnemy;
					if (anchorUnit != null) {
						// Mirror case: the anchor is the leftmost enemy's left edge minus
						// conditionOffset.
						float anchorX = anchorUnit.transform.localPosition.x - anchorUnit.Width * 0.5f-conditionOffset;
						float distance = Mathf.Abs (nearestUnit.transform.localPosition.x - anchorX);
						for (int i = 1; i < unitList.Count; i++) {
							if (Mathf.Abs (unitList [i].transform.localPosition.x - anchorX) < distance) {
								nearestUnit = unitList [i];
								distance = Mathf.Abs (unitList [i].transform.localPosition.x - anchorX);
							}
						}
					}
				}
				return nearestUnit;
			}
			break;
		case TargetSelectCondition.HPMin:
			if (unitList.Count > 0) {
				BattleUnitController minHpUnit = unitList [0];
				for (int i = 1; i < unitList.Count; i++) {
					// The strict comparison keeps the earliest unit when HP_Rate values tie.
					if (unitList [i].Unit.HP_Rate < minHpUnit.Unit.HP_Rate) {
						minHpUnit = unitList [i];
					}
				}
				return minHpUnit;
			}
			break;
		case TargetSelectCondition.HPMax:
			if (unitList.Count > 0) {
				BattleUnitController maxHpUnit = unitList [0];
				for (int i = 1; i < unitList.Count; i++) {
					// The strict comparison keeps the earliest unit when HP_Rate values tie.
					if (unitList [i].Unit.HP_Rate > maxHpUnit.Unit.HP_Rate) {
						maxHpUnit = unitList [i];
					}
				}
				return maxHpUnit;
			}
			break;
		}
		return null;
	}
}

/// <summary>
/// Pairs an optional anchor unit with an x offset; its center is the anchor's x plus the offset, or
/// the offset alone when no anchor is set.
/// </summary>
public class TargetAnchorAndOffset
{
	public BattleUnitController anchorUnit;
	public float offset;
	public TargetAnchorAndOffset(BattleUnitController anchorUnit, float offset){
		this.anchorUnit = anchorUnit;
		this.offset = offset;
	}
	public float GetRangeCenter()
	{
		if (anchorUnit != null) {
			return anchorUnit.transform.localPosition.x+offset;
		}
		return offset;
	}
}
