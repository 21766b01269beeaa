/*
 * Runs a passive skill attached to a battle unit. PSkillTriggerData holds the trigger type, the
 * target choice and three values resolved against the skill. After init, Update or outside onCheck
 * calls decide whether the trigger fires and roll the chance. A firing trigger sends every entry
 * of attackDataList as hits to the chosen units, filtered by each entry's hit rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using ProtoBuf;

[Serializable]
public class PSkillTriggerData {
    public PSkillType skillType;

    public PSkillEffectTarget effectTarget;
    [SerializeField] protected OSkillValue m_param1 = new OSkillValue();
    [SerializeField] protected OSkillValue m_param2 = new OSkillValue();
    [SerializeField] protected OSkillValue m_chance = new OSkillValue();

    public float param1 {
        get { return m_param1.realValue; }
    }

    public float param2 {
        get { return m_param2.realValue; }
    }

    public float chance {
        get { return m_chance.realValue; }
    }

    /// <summary>
    /// Must run before the getters are read. A chance that resolves to 0 blocks every trigger.
    /// </summary>
    public void recieveRealSkillData(OSkillInput skillInput) {
        HandleOSkillValue.handleValue(m_param1, skillInput);
        HandleOSkillValue.handleValue(m_param2, skillInput);
        HandleOSkillValue.handleValue(m_chance, skillInput);
    }
}

public class PSkillBase : MonoBehaviour {
    public PSkillTriggerData triggerData = new PSkillTriggerData();

    private float checkCounter = 0;
    protected bool isInit = false;

    protected BattleUnitController caster;
    protected OSkillInput skillInput;

    public List<OSkillFullData> attackDataList = new List<OSkillFullData>();

    /// <summary>
    /// Parents the skill to the unit and builds a passive skill input with one gem and the unit's
    /// facing. It then resolves the trigger values and resets the counter; nothing fires before
    /// isInit is set.
    /// </summary>
    public virtual void init(BattleUnitController unit, HeroSkillDBEntity skill) {
        transform.SetParent(unit.transform);

        caster = unit;
        skillInput = new OSkillInput {
            skillEntity = skill, triggerGems = 1, triggerType = OSkillTriggerType.PassiveSkill, isCastingRight = unit.IsFacingRight
        };
        // recieve skills
        triggerData.recieveRealSkillData(skillInput);

        isInit = true;
        checkCounter = 0;
    }

    /// <summary>
    /// For EveryKSecond the counter accumulates seconds, and onCheck runs once it passes param1.
    /// </summary>
    public virtual void Update() {
        if (isInit) {
            if (triggerData.skillType == PSkillType.EveryKSecond) {
                checkCounter += Time.deltaTime;
                if (checkCounter > triggerData.param1) {
                    onCheck(PSkillType.EveryKSecond);
                }
            }
        }
    }


    public virtual void onCheck(PSkillType checkType, List<BattleUnitController> inputUnits = null, int specialParam = 0) {
        if (isInit) {
            if (triggerData.skillType == checkType) {
                bool isTrigger = false;
                // battle start is true
                if (checkType == PSkillType.Opening || checkType == PSkillType.EveryWave || checkType == PSkillType.OnCreate) {
                    // battle start no check
                    isTrigger = true;
                } else if (checkType == PSkillType.EveryKSecond) {
                    if (checkCounter > triggerData.param1) {
                        isTrigger = true;
                        // Subtracting keeps the leftover time: period 5 and counter 5.02 leave
                        // 0.02. The period is consumed even if the chance roll later fails.
                        checkCounter -= triggerData.param1;
                    }
                } else if (checkType == PSkillType.TriggerKAttack || checkType == PSkillType.TriggerKAttackHit) {
                    // Attack triggers count calls. With param1 3 the skill fires on the fourth
                    // call, and the counter then restarts at 0.
                    checkCounter += 1;
                    if (checkCounter > triggerData.param1) {
                        isTrigger = true;
                        checkCounter = 0;
                    }
                }

                // check chance;
                if (isTrigger) {
                    // Chance 100 or more always fires and 0 or less never does. Otherwise a roll
                    // in [0,100] fires when it is below chance, so 30 fires about 30% of the time.
                    if (triggerData.chance >= 100) {
                        isTrigger = true;
                    } else if (triggerData.chance <= 0) {
                        isTrigger = false;
                    } else {
                        var value = UnityEngine.Random.Range(0f, 100f);
                        if (triggerData.chance > value) {
                            isTrigger = true;
                        } else {
                            isTrigger = false;
                        }
                    }
                }

                if (isTrigger) {
                    effectsAll(inputUnits);
                }
            }
        }
    }

    public virtual void effectsAll(List<BattleUnitController> inputUnits) {
        List<BattleUnitController> effectUnits = new List<BattleUnitController>();
        // MaxmiumArea gathers all heroes and enemies, and OnTarget uses the units passed in. Any
        // other target, or a null list, leaves no units and does nothing.
        if (triggerData.effectTarget == PSkillEffectTarget.MaxmiumArea) {
            effectUnits.AddRange(BattleContorller.Instance.BattleHeroList);
            effectUnits.AddRange(BattleContorller.Instance.BattleEnemyList);
        } else if (triggerData.effectTarget == PSkillEffectTarget.OnTarget && (inputUnits != null)) {
            effectUnits = inputUnits;
        }

        if (effectUnits.Count > 0) {
            foreach (var skillData in attackDataList) {
                this.effectUnits(effectUnits, skillData);
            }
        }
    }

    /// <summary>
    /// Damage data is built once per skill entry and shared by every unit it hits.
    /// </summary>
    private void effectUnits(List<BattleUnitController> units, OSkillFullData skillData) {
        var damageData = skillData.getAttackDamageData(caster, skillInput);

        foreach (var unit in units) {
            if (checkUnitHit(unit, skillData.hit)) {
                unit.recieveHit(damageData);
            }
        }
    }

    /// <summary>
    /// Null units are skipped, and so are hidden ones when the hit needs visible units. Self
    /// matches the caster, Ally matches units tagged with the caster's side, and Opponent matches
    /// units tagged with the other side.
    /// </summary>
    private bool checkUnitHit(BattleUnitController unit, OSkillHitTypeData hitData) {
        if (unit == null) {
            return false;
        }
        if (!unit.IsVisible && hitData.isHitVisibleUnit) {
            return false;
        }
        if (hitData.hitTypes.Contains(CollisionHitType.Self) && (unit == caster)) {
            return true;
        }
        if (hitData.hitTypes.Contains(CollisionHitType.Ally) && (unit != caster)) {
            if ((unit.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY) || (unit.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER)) {
                return true;
            }
        }
        if (hitData.hitTypes.Contains(CollisionHitType.Opponent) && (unit != caster)) {
            if ((unit.tag == "Enemy" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.PLAYER) || (unit.tag == "Player" && caster.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY)) {
                return true;
            }
        }
        return false;
    }
}
