/*
 * Places a beam at startPointV2, turns it toward endPointV2, then stretches its x scale from 0 to
 * the full distance over fullLengthTime seconds.
 */
using UnityEngine;

public class OSkillLaser : OSkillLeafBase
{
	public Vector2 startPointV2 = new Vector2();
	public Vector2 endPointV2 = new Vector2();
	
	public float fullLengthTime = 1;
	
	protected Vector3 startPoint = new Vector3();
	protected Vector3 endPoint = new Vector3();
	
	protected Vector3 vectorBetweenPoints = new Vector3();
	
	
	protected float fullLength = 0;
	
	protected float lengthRatio = 0;
	
	public override void init(
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		startPoint = VectorExtension.vector2ToVector3(startPointV2);
		endPoint = VectorExtension.vector2ToVector3(endPointV2);
		vectorBetweenPoints = endPoint - startPoint;

		fullLength = Vector3.Distance(endPoint, startPoint);
		this.transform.position = startPoint;
		float angle = Mathf.Atan2(endPoint.y - startPoint.y , endPoint.x - startPoint.x);
		// Atan2 gives the beam's heading in radians. 57.29578 converts it to degrees for the z
		// rotation.
		this.transform.rotation = Quaternion.Euler(0,0,angle * 57.29578f);

	}
	
	public override void Update()
	{
		if(!isInit)
		{
			return;
		}
		base.Update();
		// Example: fullLength 4, fullLengthTime 1 and aliveTime 0.25 give ratio 0.25 and an x
		// scale of 1. After one second the scale stays at 4.
		lengthRatio = Mathf.Clamp01(aliveTime/fullLengthTime);
		this.transform.localScale = new Vector3(fullLength * lengthRatio,1,1);
	}
	
	public void changeActiveOfTopAndBottom(bool isActive)
	{
 		
	}
}
