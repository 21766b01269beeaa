/*
 * Builds child skills for one group of effect targets and, for projectiles, aims them. init
 * mirrors the offsets for left-side casts and takes the effect-target list from the parent, or
 * copies the root's list when there is no parent. It then calls initChildInputs, which clones the
 * inspector inputs for each target and staggers their create times and position offsets by target
 * index. createChilds lets the base class spawn the children from one input, then gives each
 * OSkillProjectile its target. In parabola mode it also solves the horizontal launch speed so the
 * arc reaches the target's height at the target's distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoxFlameCreator : OSkillCreatorBase {
	public enum TargetCondition{
		Farest,
		Nearest,
		LowestHP,
		HighestHP,
		RandomTarget,
		NoTarget,
		RandomPosition
	}

	public enum OutOfRangeResult {
		RandomPosInRange,
		RangeUpperBound,
		RangeLowerBound
	}

	public List<OSkillChildInput> inspectorChildInputs = new List<OSkillChildInput>();
	public int effectTargetIndex = 0;
	public bool autoDirection = false;
	public Vector2 baseOffset = new Vector2();
	public Vector2 continousOffset = new Vector2();
	public Vector2 flameAllowRange = new Vector2(0f ,0f);
	public float baseTime = 0f;
	public float continousTime = 0f;
	public int count = 1;
	public bool getRandomOneChildFromChildInputs = false;
	public OutOfRangeResult outOfRangeResult = OutOfRangeResult.RandomPosInRange;
	public bool isParabola = true;

	public TargetCondition targetCondition = TargetCondition. RandomTarget;
	/// <summary>
	/// targetHitPoint is the fraction of the target's height to aim at, where 0 is its transform
	/// and 1 is m_topPoint. The range allows aiming below the feet or above the top.
	/// </summary>
	[Range(-1f, 2f)]
	public float targetHitPoint = 0.5f;
	public bool followRangeAtkPoint = false;

	public bool changeBySide = true;

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {

		// The serialized offsets are mirrored in place, so every later read in initChildInputs
		// sees the mirrored values.
		if (changeBySide && !skillInput.isCastingRight) {
			baseOffset = baseOffset.undoX();
			continousOffset = continousOffset.undoX();
		}

		this.skillRoot = skillRoot;
		this.caster = caster;
		this.skillInput = skillInput;

		if ( parent != null ) {
			//creator가 root인 경우는 parent.effectTargetlist = null 이지만 무시해도됨
			effectTargetList = parent.GetEffectTargetList();
		} else {
			// With no parent, a new list is built from the root's entries, so the creator does not
			// hold the root's own list object.
			effectTargetList = new List<OSkillEffectTarget>(skillRoot.effectTargetList);
		}

		// triggerGems is passed through as the index into the caster's normalAttackList.
		initChildInputs(caster, skillInput.triggerGems);

		base.init (caster, skillInput, parent, skillRoot);
	}

	/// <summary>
	/// This runs before base.init, so childInputs already holds one entry per target in random
	/// mode, or targets × inspector entries otherwise. For example, 3 targets and 2 inspector
	/// inputs give 6 children. If effectTargetIndex is outside the list, childInputs stays empty.
	/// </summary>
	private void initChildInputs(BattleUnitController _caster, int atkIndex){
		childInputs = new List<OSkillChildInput>();
		if ( effectTargetList.Count > effectTargetIndex ) {
			List<BattleUnitController> targets = effectTargetList[effectTargetIndex].GetTarget(caster, skillInput);
			for ( int i = 0; i < targets.Count; i++ ) {
				if ( getRandomOneChildFromChildInputs ) {
					// Random.Range with ints excludes the maximum, so any inspector entry can be
					// picked. This path needs at least one entry in inspectorChildInputs.
					OSkillChildInput inspectorClone = inspectorChildInputs[Random.Range(0, inspectorChildInputs.Count)];
					OSkillChildInput newChildInput = inspectorClone.clone();

					// Target i is delayed by baseTime + i·continousTime. With baseTime 0.2 and
					// continousTime 0.1, target 2 gets +0.4 on both its min and max create time.
					newChildInput.time.minCreateTime += baseTime + i * continousTime ;
					newChildInput.time.maxCreateTime += baseTime + i * continousTime;
					newChildInput.nonSerial.targetUnit = targets[i];

					// When following the attack point, the X offset becomes the world-space X
					// distance from the caster to that attack's effect point, and Y becomes the
					// point's local Y. The child's own side flip is turned off. The base and
					// continuous offsets are still added below.
					if ( this.followRangeAtkPoint && _caster.normalAttackList.Count > 0 ) {
						Transform _effectPoint = _caster.normalAttackList[atkIndex].atkEffectPoint;
						if ( _effectPoint != null ) {
							newChildInput.position.positionMaxOffset.x = _effectPoint.position.x - _caster.transform.position.x;
							newChildInput.position.positionMinOffset.x = _effectPoint.position.x - _caster.transform.position.x;
							newChildInput.position.positionMaxOffset.y = _effectPoint.localPosition.y;
							newChildInput.position.positionMinOffset.y = _effectPoint.localPosition.y;

							newChildInput.position.changeBySide = false;
						}
					}
					// Negating the rotation mirrors the child's angle when the caster faces left.
					if ( autoDirection && !_caster.IsFacingRight ) {
						newChildInput.other.rotation = newChildInput.other.rotation * -1f;
					}
					// Offsets accumulate per target. With baseOffset (1,0) and continousOffset
					// (0.5,0), target 2 is shifted by (2,0) on both ends of its range.
					newChildInput.position.positionMaxOffset = newChildInput.position.positionMaxOffset + this.baseOffset + ((float)i * this.continousOffset);
					newChildInput.position.positionMinOffset = newChildInput.position.positionMinOffset + this.baseOffset + ((float)i * this.continousOffset);
				

					childInputs.Add(newChildInput);
				} else {
					// Without random selection, every inspector entry is cloned for each target
					// and gets the same per-target adjustments as the random branch.
					foreach ( OSkillChildInput inspectorClone in inspectorChildInputs ) {
						OSkillChildInput newChildInput = inspectorClone.clone();

						newChildInput.time.minCreateTime += baseTime + i * continousTime ;
						newChildInput.time.maxCreateTime += baseTime + i * continousTime;
						newChildInput.nonSerial.targetUnit = targets[i];

						if ( this.followRangeAtkPoint && _caster.normalAttackList.Count > 0 ) {
							Transform _effectPoint = _caster.normalAttackList[atkIndex].atkEffectPoint;
							if ( _effectPoint != null ) {
								newChildInput.position.positionMaxOffset.x = _effectPoint.position.x - _caster.transform.position.x;
								newChildInput.position.positionMinOffset.x = _effectPoint.position.x - _caster.transform.position.x;
								newChildInput.position.positionMaxOffset.y = _effectPoint.localPosition.y;
								newChildInput.position.positionMinOffset.y = _effectPoint.localPosition.y;

								newChildInput.position.changeBySide = false;
							}
						}
						if ( autoDirection && !_caster.IsFacingRight ) {
							newChildInput.other.rotation = newChildInput.other.rotation * -1f;
						}
						newChildInput.position.positionMaxOffset = newChildInput.position.positionMaxOffset + this.baseOffset + ((float)i * this.continousOffset);
						newChildInput.position.positionMinOffset = newChildInput.position.positionMinOffset + this.baseOffset + ((float)i * this.continousOffset);
					
						childInputs.Add(newChildInput);
					}
				}

			}
		}
	}

	protected override List<OSkillBase> createChilds (OSkillChildInput childInput) {
		
		List<OSkillBase> children = base.createChilds (childInput);


		if ( isParabola ) {
			foreach ( OSkillBase child in children ) {
				if ( child.GetType() == typeof(OSkillProjectile) ) {
					//createChilds에서 caster기준으로 position 지정해지므로 초기 offset보내줌
					float sX = 0.5f * (childInput.position.positionMaxOffset.x + childInput.position.positionMinOffset.x) * ( caster.IsFacingRight ? 1f : -1f );
					// sX is the midpoint of the child's X offset range, given the sign of the
					// caster's facing. sY is the midpoint of its Y range, both measured from the
					// caster.
					float sY = 0.5f * (childInput.position.positionMaxOffset.y + childInput.position.positionMinOffset.y);

					OSkillProjectile proj = (OSkillProjectile)child;

					// Only the vertical averages of the projectile's start velocity and
					// acceleration are used to find the flight time. X velocity is then solved
					// from that time.
					float projectileVelocityY = 0.5f * (proj.projetileData.startVelocityMin.y + proj.projetileData.startVelocityMax.y);
					float projectileAccelY = 0.5f * (proj.projetileData.accelerationMin.y + proj.projetileData.accelerationMax.y);

					BattleUnitController targetUnit = childInput.nonSerial.targetUnit;

					if ( targetUnit != null ) {
						float targetY = GetOpponentY(targetUnit);
						// The horizontal distance is unsigned and measured from this creator's
						// transform, not from the caster.
						float targetX = Mathf.Abs(targetUnit.transform.position.x - this.transform.position.x);

						float myV = targetUnit.nowVelocity;
						float deltaY = targetY - (caster.transform.position.y + sY);
						// This solves vY·t + ½·aY·t² = deltaY for the root reached while
						// descending when aY is negative. With vY 10, aY −10 and deltaY 0: (10 +
						// √100) / 10 = 2. It needs a nonzero aY and vY² + 2·aY·deltaY ≥ 0 for a
						// finite time.
						float time = (projectileVelocityY + Mathf.Sqrt((projectileVelocityY * projectileVelocityY) + 2 * projectileAccelY * (deltaY))) / (-1f * projectileAccelY);

						float deltaX = targetX - sX;
						// The horizontal speed covers the remaining distance in that time. With
						// targetX 12, sX 2 and time 2, targetVx is 5.
						float targetVx = deltaX / time;


						proj.projetileData.ReCalculate();
						proj.projetileData.startVelocityMax.x = targetVx;
						proj.projetileData.startVelocityMin.x = targetVx;
						proj.SetTarget(targetUnit);
						// triggerAfterTime is set to the computed flight time, so it matches the
						// moment the arc reaches the target's height.
						proj.triggerAfterTime = time;
					} else {
						//manual target
						float targetY = 0f;
						// With no target unit, the arc is aimed at height 0 and a fixed horizontal
						// distance of 15 units. No trigger time is set in this case.
						float dirMagic = 15f;
						float targetX = dirMagic;

						float deltaY = targetY - (caster.transform.position.y + sY);
						float time = (projectileVelocityY + Mathf.Sqrt((projectileVelocityY * projectileVelocityY) + 2 * projectileAccelY * (deltaY))) / (-1f * projectileAccelY);


						float deltaX = targetX - sX;
						float targetVx = deltaX / time;

						proj.projetileData.ReCalculate();
						proj.projetileData.startVelocityMax.x = targetVx;
						proj.projetileData.startVelocityMin.x = targetVx;
						proj.SetTarget(null, true);
					}



				}
			}
		} else {
			// Outside parabola mode, projectiles keep their configured velocities and only receive
			// the target unit, which may be null.
			foreach ( OSkillBase child in children ) {
				if ( child.GetType() == typeof(OSkillProjectile) ) {
					OSkillProjectile proj = (OSkillProjectile)child;

					BattleUnitController targetUnit = childInput.nonSerial.targetUnit;

					proj.SetTarget(targetUnit, true);
				}
			}
		}


		return children;
	}

	private float GetOpponentY(BattleUnitController opponent) {

		float targetY;
		// The target's base height is interpolated toward its top point. With a base at y 0, a top
		// at 4 and targetHitPoint 0.5, the result is 2.
		targetY = opponent.transform.position.y + ((opponent.m_topPoint.position.y - opponent.transform.position.y) * targetHitPoint);
		return targetY;

	}

}
