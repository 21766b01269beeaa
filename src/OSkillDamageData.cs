/*
 * Protobuf-serializable damage settings for one skill hit: hit chance, attack and final ratios,
 * flat attack value, adjustments, critical and leech rates, plus damage types and toggles. Most
 * numeric settings are protected OSkillValue fields exposed through float properties that read
 * realValue. recieveRealSkillData must resolve them against an OSkillInput before those properties
 * carry real numbers.
 */
using UnityEngine;

using System;
using ProtoBuf;
[ProtoContract]
[Serializable]
public class OSkillDamageData {
	[ProtoMember(10)]
	[SerializeField]
	public HitType hitType = HitType.Normal;

	[ProtoMember(20)]
	[SerializeField]
	protected OSkillValue m_hitValue = new OSkillValue();

	[ProtoMember(30)]
	[SerializeField]
	protected OSkillValue m_skillAttackRatio = new OSkillValue();

	[ProtoMember(40)]
	[SerializeField]
	protected OSkillValue m_skillAttackValue = new OSkillValue();

	/// <summary>
	/// Unlike the other OSkillValue fields, this one is public, so callers can reach it directly as
	/// well as through skillFinalRatio.
	/// </summary>
	[ProtoMember(50)]
	[SerializeField]
	public OSkillValue m_skillFinalRatio = new OSkillValue();

	[ProtoMember(60)]
	[SerializeField]
	public DamageType fromDamageType = DamageType.PhysicalDamage;

	[ProtoMember(70)]
	[SerializeField]
	public DamageType damageType = DamageType.PhysicalDamage;

	[ProtoMember(80)]
	[SerializeField]
	protected OSkillValue m_skillAdjustRatio = new OSkillValue();

	[ProtoMember(90)]
	[SerializeField]
	protected OSkillValue m_skillAdjustValue = new OSkillValue();

	[ProtoMember(100)]
	[SerializeField]
	public bool isAbleToCritical = true;

	[ProtoMember(110)]
	[SerializeField]
	protected OSkillValue m_skillCriticalRate = new OSkillValue();

	[ProtoMember(120)]
	[SerializeField]
	public bool isAbleToLeech= true;

	[ProtoMember(130)]
	[SerializeField]
	public LeechTarget leechTarget = LeechTarget.None;

	[ProtoMember(140)]
	[SerializeField]
	protected OSkillValue m_skillLeechLife = new OSkillValue();

	[ProtoMember(150)]
	[SerializeField]
	public bool isAbleToPenetrate = true;
	
	/// <summary>
	/// These two are plain floats, not OSkillValue, so recieveRealSkillData never touches them and
	/// they are used as stored.
	/// </summary>
	[ProtoMember(160)]
	public float additionalDamageChance = 0f;

	[ProtoMember(170)]
	public float additionalDamagePercentage = 0f;

	/// <summary>
	/// Read-only, as are skillCriticalRate and skillLeechLife; the ratio and value properties below
	/// also have setters that write realValue directly.
	/// </summary>
	public float hitChance {
		get {
			return this.m_hitValue.realValue;
		}
	}

	public float skillAttackRatio {
		get {
			return this.m_skillAttackRatio.realValue;
		}

		// Writing realValue here replaces whatever the resolved value was for this instance.
		set {
			m_skillAttackRatio.realValue = value;
		}
	}
	
	public float skillAttackValue {
		get {
			return this.m_skillAttackValue.realValue;
		}

		set {
			m_skillAttackValue.realValue = value;
		}
	}
	
	public float skillFinalRatio {
		get {
			return this.m_skillFinalRatio.realValue;
		}

		set {
			m_skillFinalRatio.realValue = value;
		}
	}
	
	public float skillAdjustRatio {
		get {
			return this.m_skillAdjustRatio.realValue;
		}

		set {
			m_skillAdjustRatio.realValue = value;
		}
	}
	
	public float skillAdjustValue {
		get {
			return this.m_skillAdjustValue.realValue;
		}

		set {
			m_skillAdjustValue.realValue = value;
		}
	}

	public float skillCriticalRate {
		get {
			return this.m_skillCriticalRate.realValue;
		}
	}

	public float skillLeechLife {
		get {
			return this.m_skillLeechLife.realValue;
		}
	}
	
	/// <summary>
	/// Resolves all eight OSkillValue fields from the same input. The attack ratio and the final
	/// ratio get an extra argument of 100f, while the other six use the two-argument call, so
	/// moving a field between the two forms changes how its value is resolved.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput){
		HandleOSkillValue.handleValue(m_hitValue, skillInput);
		HandleOSkillValue.handleValue(m_skillAttackRatio, skillInput, 100f);
		HandleOSkillValue.handleValue(m_skillAttackValue, skillInput);
		HandleOSkillValue.handleValue(m_skillFinalRatio, skillInput, 100f);
		HandleOSkillValue.handleValue(m_skillAdjustRatio, skillInput);
		HandleOSkillValue.handleValue(m_skillAdjustValue, skillInput);
		HandleOSkillValue.handleValue(m_skillCriticalRate, skillInput);
		HandleOSkillValue.handleValue(m_skillLeechLife, skillInput);
	}
}
