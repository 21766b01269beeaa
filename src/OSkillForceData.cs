/*
 * Protobuf-serializable knockback data: a chance resolved through recieveRealSkillData and a range
 * of force vectors. getRandomForce draws a fresh vector within the range on each call.
 */
using UnityEngine;

using System;
using ProtoBuf;
[ProtoContract]
[Serializable]
public class OSkillForceData {
	[ProtoMember(10)]
	public bool changeBySide = true;

	[ProtoMember(20)]
	public OSkillValue m_forceChance = new OSkillValue();

	[ProtoMember(30)]
	public Vector2 minForce = new Vector2();

	[ProtoMember(40)]
	public Vector2 maxForce = new Vector2();

	public float forceChance {
		get {
			return this.m_forceChance.realValue;
		}
	}

	/// <summary>
	/// If changeBySide is set and the caster faces left, only x is negated; for example (3, 2) is
	/// returned as (-3, 2).
	/// </summary>
	public Vector2 getRandomForce(bool isRight) {
		Vector2 force = minForce.getRandom(maxForce);
		if (changeBySide && !isRight) {
			return new Vector2(force.x * -1, force.y);
		} else {
			return force;
		}
	}
	
	public void recieveRealSkillData(OSkillInput skillInput){
		HandleOSkillValue.handleValue(m_forceChance, skillInput);
	}
}
