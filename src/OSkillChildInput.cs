/*
 * Describes a child skill object to spawn: which prefabs, when, where, at what size and rotation,
 * plus runtime state kept apart in nonSerial. init sets that runtime state before use by marking
 * the child as waiting and rolling its creation time. clone builds a new top-level object and
 * copies each section one level deep.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]//降低js版啲錯漏機會
public class OSkillChildInput {
	public int effectTargetIndex;

	public OSkillChildInputSource source = new OSkillChildInputSource();
	public OSkillChildInputTime time = new OSkillChildInputTime();
	public OSkillChildInputPosition position = new OSkillChildInputPosition();
	public OSkillChildInputOther other = new OSkillChildInputOther();

	public OSkillChildInputNonSerial nonSerial = new OSkillChildInputNonSerial();

	public void init() {
		nonSerial.childState = OSkillPrefabState.WatingCheck;
		// The creation time is rolled once per init, so a child gets one fixed random delay
		// between minCreateTime and maxCreateTime until init runs again.
		nonSerial.createTime = UnityEngine.Random.Range(time.minCreateTime, time.maxCreateTime);
	}

	/// <summary>
	/// Each section is copied with MemberwiseClone, which is shallow: the source lists, and the
	/// targetUnit reference in nonSerial, stay shared between the original and the clone, while
	/// vector and enum fields are copied by value.
	/// </summary>
	public OSkillChildInput clone() {
		OSkillChildInput c = new OSkillChildInput();

		c.effectTargetIndex = this.effectTargetIndex;
		c.source = this.source.clone();
		c.time = this.time.clone();
		c.position = this.position.clone();
		c.other = this.other.clone();
		c.nonSerial = this.nonSerial.clone();

		return c;
	}
}

[Serializable]
public class OSkillChildInputSource {
	/// <summary>
	/// Kept side by side with prefabName; nothing here keeps the two lists the same length.
	/// </summary>
	public List<OSkillBase> prefab = new List<OSkillBase>();
	public List<string> prefabName = new List<string>();

	public OSkillChildInputSource clone() {
		return (OSkillChildInputSource)this.MemberwiseClone();
	}
}

[Serializable]
public class OSkillChildInputTime {
	public OSkillTimeType timeType;
	public float minCreateTime;
	public float maxCreateTime;

	public OSkillChildInputTime clone() {
		return (OSkillChildInputTime)this.MemberwiseClone();
	}
}

[Serializable]
public class OSkillChildInputPosition {
	public bool changeBySide;
	public OSkillPositionType positionType = OSkillPositionType.ByParent;
	public Vector2 positionMinOffset = new Vector2();
	public Vector2 positionMaxOffset = new Vector2();

	public OSkillChildInputPosition clone() {
		return (OSkillChildInputPosition)this.MemberwiseClone();
	}
}

[Serializable]
public class OSkillChildInputOther {
	public OSkillScaleType scaleType;
	public bool isRandomSize;
	public bool changeBySide = true;
	public Vector3 rotation = new Vector3();
	public Vector3 size = Vector3.one;
	public Vector2 sizeRange = Vector2.one;

	public OSkillChildInputOther clone() {
		return (OSkillChildInputOther)this.MemberwiseClone();
	}
}

/// <summary>
/// Holds per-instance runtime state and, unlike the sibling sections, carries no Serializable
/// attribute.
/// </summary>
public class OSkillChildInputNonSerial {
	public OSkillPrefabState childState;
	public float createTime;
	/// <summary>
	/// A plain reference, so the clone points at the same unit as the original.
	/// </summary>
	public BattleUnitController targetUnit;
	public Vector2 targetPosition = new Vector2();
	public Vector3 targetScale = new Vector3();

	public OSkillChildInputNonSerial clone() {
		return (OSkillChildInputNonSerial)this.MemberwiseClone();
	}
}
