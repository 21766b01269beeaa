/*
 * Groups everything one skill hit needs, namely hit behaviour, damage, force, buffs applied, buffs
 * altered and child objects to spawn. getAttackDamageData resolves the skill-dependent values once
 * and then wraps this instance with the caster and input in an OFullAttackData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class OSkillFullData
{
    public OSkillHitTypeData hit = new OSkillHitTypeData();
    public OSkillDamageData damage = new OSkillDamageData();
    public OSkillForceData force = new OSkillForceData();
    public List<OSkillApplyBuffData> applyBuffList = new List<OSkillApplyBuffData>();
    public List<OSkillAlterBuffData> alterList = new List<OSkillAlterBuffData>();
    public List<OSkillChildInput> childs = new List<OSkillChildInput>();

    public OFullAttackData getAttackDamageData(BattleUnitController caster, OSkillInput skillInput)
    {
        var data = new OFullAttackData();

        // Resolution happens only on the first call; later calls skip it even with a different
        // skillInput, so the stored values stay tied to the first input while data.skillInput
        // holds the new one. childs and hit are never resolved here.
        if (!isSettingDamageData)
        {
            this.isSettingDamageData = true;
            this.damage.recieveRealSkillData(skillInput);
            this.force.recieveRealSkillData(skillInput);
            foreach (var apply in this.applyBuffList)
                apply.recieveRealSkillData(skillInput);
            foreach (var alter in this.alterList)
                alter.recieveRealSkillData(skillInput);
        }

        data.caster = caster;
        data.skillAttack = this;
        data.skillInput = skillInput;
        return data;
    }

    /// <summary>
    /// Once set it is never cleared anywhere in this class.
    /// </summary>
    private bool isSettingDamageData;
}

[Serializable]
public class OSkillHitTypeData
{
    public bool destroyOnHit = false;

    public List<CollisionHitType> hitTypes = new List<CollisionHitType>();
    public bool onlyHitOnce;
    public float vibrationTime;
    public float vibrationForce;

    public bool isHitVisibleUnit = true;

    /// <summary>
    /// Runtime hit flag, excluded from serialization.
    /// </summary>
    [NonSerialized]
    public bool isHit;
}
