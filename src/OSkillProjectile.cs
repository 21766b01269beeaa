/*
 * Projectile that flies with a start velocity and acceleration chosen by casting side. It also
 * picks up the target's horizontal speed, and it can face along its path. Once aliveTime passes
 * both triggerAfterTime and damageDelayTime, it stops moving and applies its non-Self entries to
 * the target on each frame from then on. Self and ally buff or heal entries are applied once at
 * init.
 */
using UnityEngine;
using System.Collections.Generic;

public class OSkillProjectile : OSkillCreatorBase
{
	public List<OSkillChildInput> inspectorChildInputs = new List<OSkillChildInput>();
	public float damageDelayTime = 0;
	/// <summary>
	/// Trigger time used until SetTarget replaces it.
	/// </summary>
	public float triggerAfterTime = 99;
	public OSkillProjectileData projetileData = new OSkillProjectileData();

	BattleUnitController target;

	/// <summary>
	/// With autoSetTriggerTime, the trigger time comes from the horizontal gap to the target, or
	/// 999 when there is no target. Passing false keeps the current value.
	/// </summary>
	public void SetTarget(BattleUnitController target,bool autoSetTriggerTime = true)
	{
		this.target = target;
		if (autoSetTriggerTime) {
			if(target != null)
			{
				triggerAfterTime = projetileData.GetTimeByDistance(Mathf.Abs(this.transform.position.x - target.transform.position.x));
			}
			else
			{
				triggerAfterTime = 999;
			}
		}
	}
	
	Vector3 velocity = new Vector3();
	Vector3 acceleration = new Vector3();

	Quaternion originRotation = Quaternion.Euler(0,0,0);
	public override void init (
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		originRotation = this.transform.rotation;
		childInputs = inspectorChildInputs;
		if(projetileData.faceDirection)
		{
			// Unless Update has already run, velocity is still its zero start value here. The
			// angle is then 0, giving a 90 degree turn from originRotation until Update corrects
			// it.
			var point = velocity;
			float xDifference = point.x;
			float yDifference = point.y;
			float angle = Mathf.Atan2 (yDifference, xDifference);
			this.transform.localRotation = originRotation;
			this.transform.RotateAround (transform.position, Vector3.forward, 90 + 57.29578f*angle); 
		}
		base.init(caster, skillInput, parent, skillRoot);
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

	bool hasSetData=false;


	public override void Update ()
	{
		if(!isInit)
		{
			return;
		}
		// Both times must be exceeded. Movement and turning stop from this frame on, and the
		// target passed to the hit may be null.
		if(aliveTime > triggerAfterTime && aliveTime > damageDelayTime)
		{
			foreach(var data in attackDataList)
			{
				if(data.hit.hitTypes.Count>0 && data.hit.hitTypes[0] != CollisionHitType.Self)
				{
					OnTriggerEnterFunction(target, data);
				}
			}
			return;
		}
		Vector3 oldPosition = transform.position;
		// Velocity and acceleration load on the first moving frame. oldPosition is pushed back by
		// 0.01 s of velocity, so the first facing angle has a nonzero step to work from.
		if(!hasSetData)
		{
			hasSetData = true;
			velocity = projetileData.getStartVelocityV3(skillInput.isCastingRight);
			oldPosition -= velocity * 0.01f;
			acceleration = projetileData.getAccelerationV3(skillInput.isCastingRight);
		}
		base.Update();
		Vector3 targetSpeedV3  = Vector3.zero;
		if (target!=null) {
			// Adding the target's nowVelocity on x makes the projectile drift with a moving
			// target.
			targetSpeedV3 = new Vector3 (target.nowVelocity, 0, 0);
		}
		// The step is skipped when its x is NaN or infinite, so the position never takes such a
		// value from this step.
		if (!float.IsNaN (((velocity + targetSpeedV3) * Time.deltaTime).x)) {
			if(!float.IsInfinity (((velocity + targetSpeedV3) * Time.deltaTime).x))
			{
				transform.position += (velocity + targetSpeedV3) * Time.deltaTime;
			}
		}
		// Velocity is updated after the move, so this frame moved at the old velocity.
		velocity += acceleration * Time.deltaTime;
		if(projetileData.faceDirection)
		{
			Vector3 nowPoint = transform.position;
			Vector3 vectorFromPreviousPointToCurrentPoint = nowPoint - oldPosition;
			float xDifference = vectorFromPreviousPointToCurrentPoint.x;
			float yDifference = vectorFromPreviousPointToCurrentPoint.y;
			float angle = Mathf.Atan2 (yDifference, xDifference);
			this.transform.localRotation = originRotation;
			this.transform.RotateAround (transform.position, Vector3.forward, 90 + 57.29578f*angle);  
		}
	}
}
