/*
 * Runtime combat state for one unit. It copies its starting data, then tracks hit points, ultimate
 * energy, a table of named buffs and a table of timed enhancements keyed by ID. Attribute reads
 * such as Atk or MAtk go through getCurrentAttrValue, which folds in every active buff and the
 * data's passive skill agents on each call, so nothing is cached. A per-frame driver is expected
 * to call energyUpdate, buffUpdate and enhanceUpdate, which drop buffs and enhancements once their
 * time runs out. buffController must be assigned before any buff is replaced, updated, cleaned or
 * cleared, since those paths may notify it.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;

public class BattleUnit
{
    //引用
    public BuffViewController buffController;

    //变量
    protected BattleUnitData m_data;

    protected long m_maxHp;
    protected long m_hp;
    protected float m_maxEnergy;
    protected float m_energy;
    //基本攻防属性以及增减益值
    protected float m_atk;			//攻击
    protected float m_atkAdd;		//攻击增减
    protected float m_def;			//防御
    protected float m_defAdd;		//防御增减
    protected float m_matk;			//魔法攻击
    protected float m_matkAdd;		//魔法攻击增减
    protected float m_mdef;			//魔法防御
    protected float m_mdefAdd;		//魔法防御增减
    protected float m_damageAdd;	//伤害增减
    protected float m_lastDamageAdd;    //伤害最终增减
    protected float m_lastDamageDefAdd; //伤害最终防御增减
    protected float m_atkSpeed;		//攻击速度
    protected float m_runSpeed;		//移动速度
    protected bool m_isKnockable = true;	//是否能响应击飞

    /// <summary>
    /// Keyed by buffName and holding at most one buff per name, so a second buff with the same name
    /// refreshes or evicts the stored one instead of stacking.
    /// </summary>
    protected Dictionary<string, BuffBase> buffTable = new Dictionary<string, BuffBase>();

    /// <summary>
    /// Enhancements add their values to these factors and subtract them on removal, so each factor
    /// starts at 1.0 and returns to about 1.0 once every enhancement is gone.
    /// </summary>
    protected float m_atkMultiple = 1.0f;//攻击比例加成倍率
    protected float m_defMultiple = 1.0f;//防御比例加成倍率
    protected float m_matkMultiple = 1.0f;//魔法攻击比例加成倍率
    protected float m_mdefMultiple = 1.0f;//魔法防御比例加成倍率
    protected float m_damageMultiple = 1.0f;//伤害增减倍率
    protected float m_lastDamageMultiple = 1.0f;//最终增减伤害倍率
    protected float m_lastDamageDefMultiple = 1.0f;//最终防御增减伤害倍率
    protected float m_atkSpeedMultiple = 1.0f;//攻击速度倍率
    protected float m_runSpeedMultiple = 1.0f;//移动速度倍率

    protected List<int> m_skillIDList = new List<int>();

    /// <summary>
    /// One EnhancementStatus per Enhancement ID, holding the elapsed time that enhanceUpdate
    /// compares against EnhanceTime.
    /// </summary>
    protected Dictionary<int, EnhancementStatus> m_enhanceList = new Dictionary<int, EnhancementStatus>();

    //函数
    /*
	 * 初始化
	 */
    public BattleUnit(BattleUnitData data)
    {
        m_data = data.clone();
        m_maxEnergy = GameDefinitions.Instance.MAXIMUM_ULT_ENERGY;
        m_energy = 0;
        m_maxHp = (long)data.totalAttr.getSingleAttr(AttributeType.Life).totalValue;
        m_hp = m_maxHp;

        // When a restore is requested and fight data exists, HP and energy come from stored
        // percentages: lifePercentage 50 with m_maxHp 1000 gives 500, and manaPercentage 25 with a
        // maximum of 100 gives 25, with energy rounded up. Energy is written to the field
        // directly, so the Energy setter's clamp does not apply here.
        if (data.fillFightDataLifeAndMana && data.fightData != null)
        {
            m_energy = Mathf.CeilToInt(data.fightData.manaPercentage * m_maxEnergy * 0.01f);
            m_hp = (long)(data.fightData.lifePercentage * m_maxHp * 0.01f);
        }

        // The (int) casts drop the fractional part of each attribute total before it is stored as
        // a float.
        m_atk = (int)data.totalAttr.getSingleAttr(AttributeType.PhysicalAttack).totalValue;
        m_def = (int)data.totalAttr.getSingleAttr(AttributeType.PhysicalArmor).totalValue;
        m_matk = (int)data.totalAttr.getSingleAttr(AttributeType.MagicAttack).totalValue;
        m_mdef = (int)data.totalAttr.getSingleAttr(AttributeType.MagicArmor).totalValue;
        m_atkSpeed = data.m_attackSpeed;
        m_runSpeed = data.m_runSpeed;

        m_skillIDList.AddRange(data.m_skillIDList);
    }


    /// <summary>
    /// Starts at full HP with zero energy and never reads the fight-data percentages that the other
    /// constructor uses.
    /// </summary>
    public BattleUnit(BattleUnitData data, int level)
    {
        if (level < 1)
        { level = 1; }
        m_data = data.clone();
        m_maxEnergy = GameDefinitions.Instance.MAXIMUM_ULT_ENERGY;
        m_energy = 0;
        m_maxHp = m_hp = (long)data.totalAttr.getSingleAttr(AttributeType.Life).totalValue;
        m_atk = (int)data.totalAttr.getSingleAttr(AttributeType.PhysicalAttack).totalValue;
        m_def = (int)data.totalAttr.getSingleAttr(AttributeType.PhysicalArmor).totalValue;
        m_matk = (int)data.totalAttr.getSingleAttr(AttributeType.MagicAttack).totalValue;
        m_mdef = (int)data.totalAttr.getSingleAttr(AttributeType.MagicArmor).totalValue;
        m_atkSpeed = data.m_attackSpeed;
        m_runSpeed = data.m_runSpeed;

        m_skillIDList.AddRange(data.m_skillIDList);
    }
    //属性

    public BattleUnitData Data
    {
        get { return m_data; }
    }

    public long MaxHP
    {
        get { return m_maxHp; }
        set { m_maxHp = value; }
    }

    public long HP
    {
        get { return m_hp; }
        set { m_hp = value; }
    }

    public float HP_Rate
    {
        // Fraction of maximum HP: 250 of 1000 gives 0.25. With m_maxHp at 0 the float division
        // gives NaN or infinity instead of throwing. The setter scales back and truncates toward
        // zero, so 0.25 with a maximum of 1000 stores 250.
        get { return (float)m_hp / (float)m_maxHp; }
        set { m_hp = (long)(value * m_maxHp); }
    }

    public float MaxEnergy
    {
        get { return m_maxEnergy; }
    }

    public float Energy
    {
        get { return m_energy; }
        set
        {
            m_energy = value;
            // Every write, including += and -= from the methods below, is clamped to [0,
            // m_maxEnergy], so gains past the cap are lost and spending never goes negative.
            m_energy = Mathf.Clamp(m_energy, 0, m_maxEnergy);
        }
    }

    public float UltEnergyRecoverySpeed
    {
        get { return getCurrentAttrValue(AttributeType.UltEnergyRecovery); }
    }

    public float GemRecoverySpeed
    {
        get { return getCurrentAttrValue(AttributeType.GemRecovery); }
    }

    /// <summary>
    /// Each access recomputes from the base total plus the current buffs and passive agents, so the
    /// result changes as soon as a buff is attached or removed.
    /// </summary>
    public float Atk
    {
        get { return getCurrentAttrValue(AttributeType.Atk); }
    }

    public float Def
    {
        get { return getCurrentAttrValue(AttributeType.Def); }
    }

    public float Dex
    {
        get { return getCurrentAttrValue(AttributeType.Dex); }
    }

    public float Agi
    {
        get { return getCurrentAttrValue(AttributeType.Agi); }
    }

    public float Res
    {
        get { return getCurrentAttrValue(AttributeType.Res); }
    }

    public float MAtk
    {
        get { return getCurrentAttrValue(AttributeType.MagicAttack); }
    }

    public float MDef
    {
        get { return getCurrentAttrValue(AttributeType.MagicArmor); }
    }



    public float AtkSpeed
    {
        get
        {

            // The flat adjust value acts as a percentage bonus on the base speed, and the
            // reciprocal is returned, clamped to [0.25, 6]. A base of 2 with +0 gives 1/2 = 0.5,
            // and with +100 gives 1/4 = 0.25. A ratio of -100 makes speed 0; 1/0 is positive
            // infinity in float arithmetic, and the clamp turns it into 6.
            float ratio = getCurrentAdjustAttrValue(AttributeType.AttackSpeed);
            float speed = m_atkSpeed * (100f + ratio) * 0.01f;
            float anispeed = 1 / speed;
            anispeed = Mathf.Clamp(anispeed, 0.25f, 6);
            return anispeed;
        }
    }

    public float RunSpeed
    {
        get
        {
            // Uses the same percentage scaling without the reciprocal: a base of 10 with +50 gives
            // 15. Results are held in [2.5, 75], so even -100 yields 2.5.
            float ratio = getCurrentAdjustAttrValue(AttributeType.MoveSpeed);
            
            float speed = m_runSpeed * (100f + ratio) * 0.01f;
            speed = Mathf.Clamp(speed, 2.5f, 75);
            return speed;
        }
    }

    public float LastDamageMultiple
    {
        get { return m_lastDamageMultiple; }
    }

    public float LastDamageAdd
    {
        get { return m_lastDamageAdd; }
    }

    public float LastDamageDefMultiple
    {
        get { return m_lastDamageDefMultiple; }
    }

    public float LastDamageDefAdd
    {
        get { return m_lastDamageDefAdd; }
    }

    public List<int> SkillIDList
    {
        get { return m_skillIDList; }
    }

    /*
	 * 方法
	 */
    //扩展方法
    public virtual void hpVariation(long val)
    {
        // A positive val heals and a negative val damages, and the result is held in [0, m_maxHp].
        // For example, 80 of 100 plus 50 stays at 100, and 30 minus 50 stops at 0.
        m_hp += val;
        if (m_hp > m_maxHp)
        {
            m_hp = m_maxHp;
        }
        else if (m_hp < 0)
        {
            m_hp = 0;
        }
    }

    public virtual void increaseEnergy(int combo)
    {
        // Goes through the Energy setter, so the combo-based gain is capped at the maximum.
        Energy += IngameRatio.getUltimateGemRatio(combo, 1);
    }

    public virtual bool hasUltimateEnergy()
    {
        // Ready once at least one SINGLE_ULT_ENERGY portion is stored. removeUltimateEnergy spends
        // exactly one portion, and the setter clamps the result to 0 if less was stored.
        return Energy >= GameDefinitions.Instance.SINGLE_ULT_ENERGY;
    }

    public virtual void removeUltimateEnergy()
    {
        Energy -= GameDefinitions.Instance.SINGLE_ULT_ENERGY;
    }
    //逻辑方法集合
    public bool attachBuff(BuffBase buff, BattleUnitController reciever)
    {
        // Neutral buffs always pass. Positive buffs are blocked while any buff sets
        // CannotApplyBuff, and negative buffs while any sets CannotApplyDebuff. Because && binds
        // tighter than ||, each category test pairs with its own flag. False is returned only when
        // the buff is blocked.
        if (buff.buffCategory == BuffCategory.Neutral || buff.buffCategory.isPositive() && isAbleToApplyBuff || buff.buffCategory.isNegative() && isAbleToApplyDebuff)
        {

            if (buffTable.ContainsKey(buff.buffName))
            {
                // Same name but a different category: the stored buff is removed from the unit and
                // the view, and the incoming buff is not added, yet the call still returns true.
                if (buffTable[buff.buffName].buffCategory != buff.buffCategory)
                {

                    buffTable[buff.buffName].onRemove(reciever);
                    buffTable.Remove(buff.buffName);
                    buffController.removeBuff(buff.buffName);
                }
                else
                {
                    // Same name and category: there is no stacking and no second onApply. The
                    // stored time only ever rises, so 3 left with 5 incoming becomes 5, while 8
                    // left stays 8. Caster and skillInput always take the incoming values.
                    if (buff.time > buffTable[buff.buffName].time)
                    {
                        buffTable[buff.buffName].time = buff.time;

                        buffController.onRenewBuff(buff.buffName);
                    }
                    buffTable[buff.buffName].caster = buff.caster;
                    buffTable[buff.buffName].skillInput = buff.skillInput;

                }
            }
            else
            {
                // A new name is stored before onApply runs, so the buff is already in the table
                // while it applies.
                buffTable.Add(buff.buffName, buff);
                buff.onApply(reciever);
            }
            return true;
        }
        return false;
    }



    public void energyUpdate(float deltaTime)
    {
        Energy += deltaTime * UltEnergyRecoverySpeed;
    }

    public void buffUpdate(BattleUnitController reciever)
    {

        // Expired keys are gathered first and removed after the loop, because removing from a
        // Dictionary while enumerating it throws InvalidOperationException.
        List<string> deleteKey = new List<string>();

        foreach (KeyValuePair<string, BuffBase> pair in buffTable)
        {
            pair.Value.syncUpdate(reciever);

            // A buff at or below zero after its update expires this frame. One with time in (0, 2]
            // is flagged to blink in the view, so 1.5 blinks and 2.1 does not.
            if (pair.Value.time <= 0)
            {
                deleteKey.Add(pair.Key);
            }
            else if (pair.Value.time > 0 && pair.Value.time <= 2)
            {
                buffController.setTwinkle(pair.Key);
            }

        }


        foreach (string key in deleteKey)
        {
            // Keys no longer present are skipped, so onRemove and the view removal run at most
            // once per key.
            if (buffTable.ContainsKey(key))
            {
                buffTable[key].onRemove(reciever);
                buffTable.Remove(key);
                buffController.removeBuff(key);
            }
        }
    }




    public void clearAllBuffs(BattleUnitController reciever)
    {
        // Every buff gets onRemove before the table is emptied. The view's buffList is cleared
        // directly instead of calling removeBuff for each name.
        foreach (KeyValuePair<string, BuffBase> pair in buffTable)
            pair.Value.onRemove(reciever);
        buffTable.Clear();
        buffController.buffList.Clear();

    }


    public void cleanOneBuff(BattleUnitController reciever, List<BuffCategory> categories)
    {
        List<BuffBase> deleteBuffs = new List<BuffBase>();
        foreach (BuffBase buff in buffTable.Values)
        {
            if (categories.Contains(buff.buffCategory))
            {
                deleteBuffs.Add(buff);

            }
        }

        // Removes at most one buff, picked uniformly among those whose category is listed.
        // Random.Range with int arguments excludes the upper bound, so index stays inside the
        // list. With no match nothing changes.
        if (deleteBuffs.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, deleteBuffs.Count);
            BuffBase buff = deleteBuffs[index];
            buff.onRemove(reciever);
            // attachBuff keys the table by buffName, so the name finds the entry to drop.
            buffTable.Remove(buff.buffName);
            buffController.removeBuff(buff.buffName);
        }
    }



    public void enhanceUpdate(float deltaTime)
    {
        List<Enhancement> removeenhanceList = new List<Enhancement>();

        foreach (KeyValuePair<int, EnhancementStatus> enCacheIter in m_enhanceList)
        {
            // Elapsed time accumulates per enhancement, which expires once the total reaches
            // EnhanceTime, so an EnhanceTime of 0 expires on the first update. Removal waits until
            // after the loop because enhancementRemove deletes from m_enhanceList.
            enCacheIter.Value.m_time = enCacheIter.Value.m_time + deltaTime;

            if (enCacheIter.Value.m_time >= enCacheIter.Value.m_enhancement.EnhanceTime)
            {
                removeenhanceList.Add(enCacheIter.Value.m_enhancement);
            }
        }

        foreach (Enhancement enhance in removeenhanceList)
        {
            enhancementRemove(enhance);
        }
        removeenhanceList.Clear();

    }
    //去掉所有Enhance
    public void enhancementRemoveAll()
    {
        // Copies the enhancements out first for the same reason. Each one is then reversed and
        // fires its disable callback.
        List<Enhancement> removeenhanceList = new List<Enhancement>();

        foreach (KeyValuePair<int, EnhancementStatus> enCacheIter in m_enhanceList)
        {
            removeenhanceList.Add(enCacheIter.Value.m_enhancement);
        }

        foreach (Enhancement enhance in removeenhanceList)
        {
            enhancementRemove(enhance);
        }
        removeenhanceList.Clear();
    }
    //去掉指定的Enhance
    public void enhancementRemove(Enhancement en)
    {

        // Mirrors enhancementAttach case for case, subtracting what was added, so an attach
        // followed by a remove leaves the fields as before, up to float rounding. Any new
        // EnhancementType must be handled in both switches. The subtraction runs without checking
        // m_enhanceList, so callers must pass an enhancement that is currently attached.
        foreach (Enhance enhan in en.EnhanceContent)
        {
            switch (enhan.Type)
            {
                case Enhance.EnhancementType.ATK_MUTIPLE:
                    m_atkMultiple -= enhan.Value;
                    break;
                case Enhance.EnhancementType.ATK_ADD:
                    m_atkAdd -= enhan.Value;
                    break;
                //防御减益计算
                case Enhance.EnhancementType.DEF_MULTIPLE:
                    m_defMultiple -= enhan.Value;
                    break;
                case Enhance.EnhancementType.DEF_ADD:
                    m_defAdd -= enhan.Value;
                    break;
                //魔法攻击减益计算
                case Enhance.EnhancementType.MATK_MULTIPLE:
                    m_matkMultiple -= enhan.Value;
                    break;
                case Enhance.EnhancementType.MATK_ADD:
                    m_matkAdd -= enhan.Value;
                    break;
                //魔法防御减益计算
                case Enhance.EnhancementType.MDEF_MULTIPLE:
                    m_mdefMultiple -= enhan.Value;
                    break;
                case Enhance.EnhancementType.MDEF_ADD:
                    m_mdefAdd -= enhan.Value;
                    break;
                //攻击速度减益计算
                case Enhance.EnhancementType.ATK_SPEED_MULTIPLE:
                    m_atkSpeedMultiple -= enhan.Value;
                    break;
                //行动速度减益计算
                case Enhance.EnhancementType.RUN_SPEED_MULTIPLE:
                    m_runSpeedMultiple -= enhan.Value;
                    break;
                //最终伤害计算
                case Enhance.EnhancementType.DAMAGE_MULTIPLE:
                    m_damageMultiple -= enhan.Value;
                    break;
                case Enhance.EnhancementType.DAMAGE_ADD:
                    m_damageAdd -= enhan.Value;
                    break;
            }
        }

        // The disable callback runs after the values are reverted and before the entry is dropped.
        if (en.m_onDisable != null)
        {
            en.m_onDisable();
        }

        m_enhanceList.Remove(en.ID);


    }
    //增加单条Enhance
    public bool enhancementAttach(Enhancement en)
    {
        // An ID already present is not stacked. Its timer restarts at 0, the new instance's values
        // and callbacks are ignored, and false is returned. So a 10-second enhancement reattached
        // at second 7 lasts until second 17.
        bool find = m_enhanceList.ContainsKey(en.ID);
        if (find)
        {
            m_enhanceList[en.ID].m_time = 0;
            return false;
        }

        foreach (Enhance enhan in en.EnhanceContent)
        {
            switch (enhan.Type)
            {
                case Enhance.EnhancementType.ATK_MUTIPLE:
                    m_atkMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.ATK_ADD:
                    m_atkAdd += enhan.Value;
                    break;
                case Enhance.EnhancementType.DEF_MULTIPLE:
                    m_defMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.DEF_ADD:
                    m_defAdd += enhan.Value;
                    break;
                case Enhance.EnhancementType.MATK_MULTIPLE:
                    m_matkMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.MATK_ADD:
                    m_matkAdd += enhan.Value;
                    break;
                case Enhance.EnhancementType.MDEF_MULTIPLE:
                    m_mdefMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.MDEF_ADD:
                    m_mdefAdd += enhan.Value;
                    break;
                case Enhance.EnhancementType.ATK_SPEED_MULTIPLE:
                    m_atkSpeedMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.RUN_SPEED_MULTIPLE:
                    m_runSpeedMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.DAMAGE_MULTIPLE:
                    m_damageMultiple += enhan.Value;
                    break;
                case Enhance.EnhancementType.DAMAGE_ADD:
                    m_damageAdd += enhan.Value;
                    break;
            }
        }

        // onEnable runs after the values are added. The entry is then stored so that enhanceUpdate
        // and the removal methods can find it by ID.
        if (en.m_onEnable != null)
        {
            en.m_onEnable();
        }
        EnhancementStatus enCache = new EnhancementStatus(en);
        m_enhanceList.Add(en.ID, enCache);
        return true;
    }

    /// <summary>
    /// Each isAbleTo property is true only while no active buff reports the matching Cannot flag.
    /// </summary>
    public bool isAbleToParry
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotParry); }
    }
    public bool isAbleToDodge
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotDodge); }
    }
    public bool isAbleToKnock
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotKnock); }
    }
    public bool isAbleToMove
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotMove); }
    }
    public bool isAbleToApplyBuff
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotApplyBuff); }
    }
    public bool isAbleToApplyDebuff
    {
        get { return buffEnableTest(BooleanBuffEffect.BooleanBuffType.CannotApplyDebuff); }
    }
    public bool buffEnableTest(BooleanBuffEffect.BooleanBuffType booleanBuffType)
    {
        // Returns false at the first buff that sets the flag, and true for an empty table.
        foreach (BuffBase buff in buffTable.Values)
            if (buff.getBuffEnable(booleanBuffType))
                return false;
        return true;
    }

    public float getCurrentAttrValue(AttributeType attrType)
    {
        // Multiple values are summed as percentages and Adjust values as flat amounts, from buffs
        // and passive agents alike. A base of 200 with buffs of +50 and -20 percent and +10 flat
        // gives ratio 1.3, so 10 + 260 = 270. A percentage sum below -100 is floored to ratio 0,
        // which leaves only the flat part.
        float ratio = 0f;
        float adjust = 0f;
        foreach (BuffBase buff in buffTable.Values)
        {
            ratio += buff.getBuffValue(attrType, ValueBuffEffect.ValueBuffType.Multiple);
            adjust += buff.getBuffValue(attrType, ValueBuffEffect.ValueBuffType.Adjust);

        }
        foreach (IngamePassiveHeroSkillAgent agent in Data.passiveSkillAgentList)
        {
            ratio += agent.getRatioValue(attrType);
            adjust += agent.getAdjustValue(attrType);
        }
        ratio = (100f + ratio) * 0.01f;
        ratio = ratio < 0 ? 0 : ratio;
        float result = adjust + ratio * m_data.totalAttr.getSingleAttr(attrType).totalValue;
        return result;
    }

    public float getCurrentAdjustAttrValue(AttributeType attrType)
    {
        // Only flat buff adjustments count here: no Multiple values and no passive agents.
        // AtkSpeed and RunSpeed read this sum as a percentage.
        float adjust = 0f;
        foreach (BuffBase buff in buffTable.Values)
        {
            adjust += buff.getBuffValue(attrType, ValueBuffEffect.ValueBuffType.Adjust);
        }
        float result = adjust + m_data.totalAttr.getSingleAttr(attrType).totalValue;
        return result;
    }

    /// <summary>
    /// Four public wrappers over getAdjustValue, selecting attack or defence and ratio or flat
    /// value.
    /// </summary>
    public float getAdjustAtkRatio(DamageType damageType)
    {
        return getAdjustValue(true, true, damageType);
    }

    public float getAdjustAtkValue(DamageType damageType)
    {
        return getAdjustValue(true, false, damageType);
    }

    public float getAdjustDefRatio(DamageType damageType)
    {
        return getAdjustValue(false, true, damageType);
    }

    public float getAdjustDefValue(DamageType damageType)
    {
        return getAdjustValue(false, false, damageType);
    }

    private float getAdjustValue(bool isAttack, bool isRatio, DamageType damageType)
    {
        // Builds an AttributeType member name from the flags and the damage type. Attack, ratio
        // and magic give FAdj_AR_Magic; defence, value and heal give FAdj_DV_Heal.
        string profix = "FAdj_";
        profix += isAttack ? "A" : "D";
        profix += isRatio ? "R" : "V";
        profix += "_";
        if (damageType == DamageType.MagicDamage)
        {
            profix += "Magic";
        }
        else if (damageType == DamageType.PhysicalDamage)
        {
            profix += "Physical";
        }
        else if (damageType == DamageType.TrueDamage)
        {
            profix += "True";
        }
        else if (damageType == DamageType.Heal)
        {
            profix += "Heal";
        }

        // Enum.IsDefined with a string is case-sensitive and is false for names that are not
        // AttributeType members. An unlisted combination therefore yields 0, as does a damage type
        // outside the four branches, which leaves the name ending in an underscore, unless such a
        // member exists.
        if (System.Enum.IsDefined(typeof(AttributeType), profix))
        {
            AttributeType type = (AttributeType)System.Enum.Parse(typeof(AttributeType), profix);
            return getCurrentAttrValue(type);
        }
        return 0f;
    }
}
