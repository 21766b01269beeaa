/*
 * Protobuf-serializable data for a buff-cleaning effect: a chance, a count and the buff categories
 * it targets. The chance and count are OSkillValue objects whose realValue only reflects the skill
 * once recieveRealSkillData has resolved them against an OSkillInput.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ProtoBuf;
[ProtoContract]
[Serializable]
public class OSkillAlterBuffData {
	[ProtoMember(10)]
	public OSkillValue m_cleanBuffChance = new OSkillValue();

	[ProtoMember(20)]
	public List<BuffCategory> buffCategory = new List<BuffCategory>();

	[ProtoMember(30)]
	public OSkillValue m_cleanBuffCount = new OSkillValue();

	public float cleanBuffChance {
		get {
			return this.m_cleanBuffChance.realValue;
		}
	}

	public float cleanBuffCount {
		get {
			return this.m_cleanBuffCount.realValue;
		}
	}

	/// <summary>
	/// Only the two OSkillValue fields are resolved here; buffCategory is used exactly as stored.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput){
		HandleOSkillValue.handleValue(m_cleanBuffChance, skillInput);
		HandleOSkillValue.handleValue(m_cleanBuffCount, skillInput);
	}
}
