/*
 * Moves the object along a Bezier curve picked for the casting side, relative to where it stood at
 * init. The full curve takes totalTimes seconds. It can also turn the object to face along the
 * curve.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OSkillBezier : OSkillCreatorBase{

	public float totalTimes;

	public List<OSkillChildInput> inspectorChildInputs = new List<OSkillChildInput>();

	public OSkillRandomBezierData bezierData = new OSkillRandomBezierData();

	OSkillBezierData realBezierData;

	Vector3 startPosition = new Vector3();
	
	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		// The curve is chosen once, from the casting side, and offsets the captured start position
		// on every frame.
		realBezierData = bezierData.getBezier(skillInput.isCastingRight);
		startPosition = this.transform.position;
		base.childInputs = inspectorChildInputs;
		base.init(caster, skillInput, parent, skillRoot);
	}
	public override void Update ()
	{
		if(!isInit)
		{
			return;
		}
		base.Update ();
		// With totalTimes at zero or below, the object neither moves nor rotates.
		if(totalTimes>0)
		{
			// The ratio is clamped to 0..1, so the object rests at the curve's end. Example:
			// totalTimes 2 and aliveTime 0.5 give 0.25.
			float ratio = aliveTime/totalTimes;
			ratio = Mathf.Clamp01(ratio);
			this.transform.position = startPosition + realBezierData.GetPointAtTime(ratio);
			if(bezierData.faceDirection)
			{
				// Samples the curve 0.001 earlier to get the direction of travel from the
				// difference of the two points.
				float newRedio = ratio - 0.001f;
				var point = startPosition + realBezierData.GetPointAtTime(newRedio);
				Vector3 nowPoint = this.transform.position;
				Vector3 vectorFromPreviousPointToCurrentPoint = nowPoint - point;
				float xDifference = vectorFromPreviousPointToCurrentPoint.x;
				float yDifference = vectorFromPreviousPointToCurrentPoint.y;
				float angle = Mathf.Atan2 (yDifference, xDifference);
				this.transform.localRotation =  Quaternion.Euler(0,0,0);
				// Rotation is reset first, so the turn is absolute rather than added to last
				// frame's. 57.29578 converts radians to degrees, and the extra 90 degrees lines
				// the sprite's axis up with the heading.
				this.transform.RotateAround (transform.position, Vector3.forward, 90 + 57.29578f*angle);                                                                //Convert that angle to a 3D space Quaternion
			}
			else
			{
				this.transform.localRotation =  Quaternion.Euler(0,0,0);
			}

		}
	}

}
