/*
 * Builds the record a battle uses to spawn and fight one unit, hero or monster. Each constructor
 * fills in the unit's identity, prefab and skin, its model size scaled by
 * BattleContorller.Instance.ALL_MODEL_SIZE, a HeroTotalAttribute of stats, its speeds and its
 * element. The raw-number constructors make minions, elites or mock heroes. One constructor takes
 * a HeroDBEntity with its fight statistics, and another takes a monster table row.
 * ApplyWaveEntryData and ApplyRaidBossHPBuff later replace stats on an already built unit. All
 * stats pass through the private addAttribute helper, and recordDamage and recordHeal add to the
 * fight statistics when those are present.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using GameDefinitions = Dorvimex.Game.Utilities.GameDefinitions;
using HeroDBEntity = Dorvimex.Game.Entity.HeroDBEntity;
using MonsterExcelManager = Dorvimex.Game.Entity.MonsterExcelManager;
using MonsterExcelEntity = Dorvimex.Game.Entity.MonsterExcelEntity;
using MonsterLevelExcelEntity = Dorvimex.Game.Entity.MonsterLevelExcelEntity;
using MonsterTypeExcelEntity = Dorvimex.Game.Entity.MonsterTypeExcelEntity;
using MonsterCountExcelEntity = Dorvimex.Game.Entity.MonsterCountExcelEntity;
using StageWaveEntry = Dorvimex.Game.Entity.StageWaveEntry;

using HeroSkillDBEntity = Dorvimex.Game.Entity.HeroSkillDBEntity;
using HeroSkillExcelEntity = Dorvimex.Game.Entity.HeroSkillExcelEntity;
using NormalFightData = Dorvimex.Game.IngameData.NormalFightData;
using MonsterAttack = Dorvimex.Game.Entity.MonsterAttack;
using SingleHeroFightData = Dorvimex.Game.Entity.SingleHeroFightData;
using AttributeType = Dorvimex.Game.Utilities.AttributeType;
using HeroTotalAttribute = Dorvimex.Game.Entity.HeroTotalAttribute;
using HeroSingleAttribute = Dorvimex.Game.Entity.HeroSingleAttribute;
using ElementType = Dorvimex.Game.Utilities.ElementType;
using IngamePosition = Dorvimex.Game.Utilities.IngamePosition;
using FarQuestFightData = Dorvimex.Game.IngameData.FarQuestFightData;
using FarQuestWaveExcelEntity = Dorvimex.Game.Entity.FarQuestWaveExcelEntity;
using RaidBossDBEntity = Dorvimex.Game.Entity.RaidBossDBEntity;

/// <summary>
/// One instance per unit type or hero, held in EnemyDataList.DataTable. clone() gives a copy whose
/// stats are separate from the original's.
/// </summary>
public class BattleUnitData
{
    public string m_prefabName;
    public string m_prefabStyle = "Default";
    public string m_heroIcon;
    /// <summary>
    /// Every constructor replaces this default, either with a new set filled through addAttribute
    /// or with the hero's computed attributes.
    /// </summary>
    public HeroTotalAttribute totalAttr = new HeroTotalAttribute();
    /// <summary>
    /// Only the hero constructor sets this, from its optional argument. Every other constructor
    /// leaves it false.
    /// </summary>
    public bool fillFightDataLifeAndMana = false;
    /// <summary>
    /// Only the hero constructor assigns this, so units built from raw numbers or monster rows
    /// start with null here.
    /// </summary>
    public SingleHeroFightData fightData;

    /// <summary>
    /// Constructors multiply the table or raw size by ALL_MODEL_SIZE, so this holds the final
    /// on-screen scale.
    /// </summary>
    public float m_size = 1;           // 1 is original size

    public float m_runSpeed = 15;
    public float m_attackSpeed = 1;

    public AttributeType abType = AttributeType.None;
    public ElementType elementType = ElementType.Normal;
    public IngamePosition ingamePos;
    public OnHitPassiveBase onHitPassive;
    public BattleUnitType m_type;
    public int m_id;
    /// <summary>
    /// Starts as an empty array rather than null. The elite, mock and hero constructors replace it.
    /// </summary>
    public int[] m_skillIDList = new int[0];
    public string[] m_dialogs = new string[0];
    public string m_name;
    public List<HeroSkillDBEntity> m_skillList = new List<HeroSkillDBEntity>();
    /// <summary>
    /// The second minion constructor stores the caller's list itself, not a copy, so later changes
    /// on either side are shared.
    /// </summary>
    public List<MonsterAttack> attackEffectList = new List<MonsterAttack>();
    public List<IngamePassiveHeroSkillAgent> passiveSkillAgentList = new List<IngamePassiveHeroSkillAgent>();

    public HeroDBEntity heroData;

    /// <summary>
    /// Set from the hero's level, from the monster row, or from the wave entry's realLevel in
    /// ApplyWaveEntryData.
    /// </summary>
    public int unitLevel = 1;
    public int hpBarCount = 1;
    public bool m_showBigHPBar;

    /// <summary>
    /// The hero and monster constructors replace this list with the entity's skin list. The others
    /// append "normal" to it.
    /// </summary>
    public List<string> skin = new List<string>();
    
    /// <summary>
    /// Minion built from all six raw stats. hp is an int but is stored as a float through
    /// addAttribute.
    /// </summary>
    public BattleUnitData(int id, string name, int hp, float atk, float def, float agi, float dex, float res, float atkSpeed)
    {
        m_type = BattleUnitType.MINION;
        m_id = id;
        m_prefabName = m_name = name;
        m_size = 1 * BattleContorller.Instance.ALL_MODEL_SIZE;
        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, hp);
        addAttribute(AttributeType.Atk, atk);
        addAttribute(AttributeType.Def, def);
        addAttribute(AttributeType.Agi, agi);
        addAttribute(AttributeType.Dex, dex);
        addAttribute(AttributeType.Res, res);
        m_runSpeed = 15;
        m_attackSpeed = atkSpeed;
        abType = AttributeType.None;
        elementType = ElementType.Normal;
        skin.Add("normal");
    }

    /// <summary>
    /// Same minion setup as above, but it keeps the caller's attack list instead of starting with
    /// an empty one.
    /// </summary>
    public BattleUnitData(int id, string name, int hp, float atk, float def, float agi, float dex, float res, float atkSpeed, List<MonsterAttack> attackEffectList)
    {
        m_type = BattleUnitType.MINION;
        m_id = id;
        m_prefabName = m_name = name;
        m_size = 1 * BattleContorller.Instance.ALL_MODEL_SIZE;
        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, hp);
        addAttribute(AttributeType.Atk, atk);
        addAttribute(AttributeType.Def, def);
        addAttribute(AttributeType.Agi, agi);
        addAttribute(AttributeType.Dex, dex);
        addAttribute(AttributeType.Res, res);
        this.attackEffectList = attackEffectList;
        m_runSpeed = 15;
        m_attackSpeed = atkSpeed;
        abType = AttributeType.None;
        elementType = ElementType.Normal;
        skin.Add("normal");
    }

    /// <summary>
    /// Elite built from raw life, attack and defence, with Agi, Dex and Res fixed at 100.
    /// </summary>
    public BattleUnitData(int id, string name, int hp, float atk, float def, float atkSpeed, int[] skillIDList, string[] attackPrefabList)
    {
        m_type = BattleUnitType.ELITE;
        m_id = id;
        m_prefabName = m_name = name;

        m_size = 1 * BattleContorller.Instance.ALL_MODEL_SIZE;


        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, hp);
        addAttribute(AttributeType.Atk, atk);
        addAttribute(AttributeType.Def, def);
        addAttribute(AttributeType.Agi, 100);
        addAttribute(AttributeType.Dex, 100);
        addAttribute(AttributeType.Res, 100);
        // Each prefab name becomes a MonsterAttack appended to the initially empty list. A null
        // attackPrefabList would throw here.
        foreach (string attackPrefab in attackPrefabList)
        {
            MonsterAttack tempAttack = new MonsterAttack(attackPrefab);
            attackEffectList.Add(tempAttack);
        }
        m_runSpeed = 15;
        m_attackSpeed = atkSpeed;
        m_skillIDList = skillIDList;
        abType = AttributeType.None;
        elementType = ElementType.Normal;
        skin.Add("normal");
    }

    // method for Mock Battle Data
    public BattleUnitData(int id, string name, int hp, float atk, float def, float atkSpeed, int[] skillIDList, 
        string[] oSkillIDList, string[] dialogs, IngamePosition ingamePosition, string[] attackPrefabList, ElementType elementType)
    {
        // Mock hero. It is typed HERO but is built from raw numbers, not from a HeroDBEntity, so
        // heroData and fightData stay null.
        m_type = BattleUnitType.HERO;
        m_id = id;
        m_prefabName = m_name = name;

        m_size = 1 * BattleContorller.Instance.ALL_MODEL_SIZE;


        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, hp);
        addAttribute(AttributeType.Atk, atk);
        addAttribute(AttributeType.Def, def);
        addAttribute(AttributeType.Agi, 100);
        addAttribute(AttributeType.Dex, 100);
        addAttribute(AttributeType.Res, 100);

        m_runSpeed = 15;
        m_attackSpeed = atkSpeed;
        m_skillIDList = skillIDList;

        m_dialogs = dialogs;
        ingamePos = ingamePosition;

        foreach (string attackPrefab in attackPrefabList)
        {
            MonsterAttack tempAttack = new MonsterAttack(attackPrefab);
            attackEffectList.Add(tempAttack);
        }
        // Each function name becomes a skill entity whose icon uses the skill id at the same
        // index. For example, skillIDList {1007, 1009} with two names gives icons "sk_1007" and
        // "sk_1009". skillIDList must therefore be at least as long as oSkillIDList.
        if (oSkillIDList != null)
        {
            m_skillList = new List<HeroSkillDBEntity>();
            int i = 0;
            foreach (string oskill in oSkillIDList)
            {
                HeroSkillDBEntity skillEntity = new HeroSkillDBEntity();
                skillEntity.excelData = new HeroSkillExcelEntity();
                skillEntity.excelData.skillFunctionName = oskill;
                skillEntity.excelData.skillParams = new List<int>();
                skillEntity.excelData.skillIcon = "sk_" + skillIDList[i];
                m_skillList.Add(skillEntity);
                i++;
            }
        }
        abType = AttributeType.None;
        // "this." is required because the parameter has the same name as the field.
        this.elementType = elementType;
        skin.Add("normal");
    }
    
    // Normal Data
    public BattleUnitData(HeroDBEntity heroDB, SingleHeroFightData heroFightData, bool _fillFightDataLifeAndMana = false)
    { 
        // Hero built from saved data. Name, prefab, style and icon come from the hero's table and
        // rank entities.
        heroData = heroDB;

        m_id = heroDB.heroId;
        m_name = heroDB.heroExcelEntity.getName;
        m_prefabName = heroDB.heroExcelEntity.heroPrefab;
        m_prefabStyle = heroDB.rankEntity.heroPrefabStyle;
        m_heroIcon = heroDB.rankEntity.heroIcon;
        
        m_size = 1 * BattleContorller.Instance.ALL_MODEL_SIZE;
        // Floors a zero or negative global scale to 0.01.
        m_size = (m_size > 0 ? m_size : 0.01f);

        attackEffectList = new List<MonsterAttack>();
        foreach (string attackPrefab in heroDB.heroExcelEntity.attackPrefabs)
        {
            MonsterAttack tempAttack = new MonsterAttack(attackPrefab);
            attackEffectList.Add(tempAttack);
        }

        ingamePos = heroDB.heroExcelEntity.ingamePosition;
        unitLevel = heroDB.levelData.level;

        // In CoopFight the attributes are computed with null player data. Every other mode passes
        // the local player's data.
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight )
        {
            totalAttr = heroDB.getHeroAttributes(true,null);
        }else
        {
            totalAttr = heroDB.getHeroAttributes(true, DataManager.Instance.GetPlayerData);   
        }

        // Adds the ingame base ultimate energy recovery as an extra hero-sourced attribute on top
        // of the computed set.
        var UltEnergyRecoveryAttri = new HeroSingleAttribute();
        UltEnergyRecoveryAttri.attributeType = AttributeType.UltEnergyRecovery;
        UltEnergyRecoveryAttri.valueFromHero = GameDefinitions.Instance.INGAME_ULT_BASE_ENERGY_RECOVERY;

        totalAttr.attributes.Add(AttributeType.UltEnergyRecovery, UltEnergyRecoveryAttri);

        fillFightDataLifeAndMana = _fillFightDataLifeAndMana;

        m_runSpeed = 15;
        m_attackSpeed = 0.66f;
        // These ids are the same for every hero. The hero's real skills are loaded into
        // m_skillList below.
        m_skillIDList = new int[] { 1009, 1007, 1013 };
        
        m_skillList = heroDB.getAllSkills(DataManager.Instance.GetPlayerData);

        foreach (HeroSkillDBEntity skill in m_skillList)
        {
            bool skillActive = skill.excelData.isUnlock(heroDB.rank);
            string skillIcon = skill.excelData.skillIcon;
            string skillName = skill.excelData.skillFunctionName;
            List<float> skillParamList = skill.getSkillParamsList();
        }
        m_dialogs = new string[] { "Fire in the Hole!!", "敗倒在本后的裙下吧！", "都是一群雜魚，就沒個俊俏的嗎？" };
        // Keeps the caller's fight data object and zeroes its damage and heal totals, so
        // recordDamage and recordHeal count from this battle. heroFightData must not be null.
        fightData = heroFightData;
        fightData.damageAmount = 0;
        fightData.healAmount = 0;
        abType = heroDB.heroExcelEntity.heroType;
        elementType = heroDB.heroExcelEntity.elementType;
        skin = heroDB.heroAwakenExcelEntity.skin;
    }

    /// <summary>
    /// Monster built straight from its table row. ApplyWaveEntryData may later replace the stats
    /// and size for a given wave.
    /// </summary>
    public BattleUnitData(MonsterExcelEntity monster)
    {
        m_id = monster.id;
        m_name = monster.getName;
        m_prefabName = monster.prefab;
        m_heroIcon = monster.picture;

        m_size = monster.size * BattleContorller.Instance.ALL_MODEL_SIZE;
        // A row size of 0, or a zero global scale, gives 0.01 instead.
        m_size = (m_size > 0 ? m_size : 0.01f);

        attackEffectList = monster.monsterAttackList;

        unitLevel = monster.level;

        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, monster.Life);
        addAttribute(AttributeType.Atk, monster.Atk);
        addAttribute(AttributeType.Def, monster.Def);
        addAttribute(AttributeType.Agi, monster.Agi);
        addAttribute(AttributeType.Dex, monster.Dex);
        addAttribute(AttributeType.Res, monster.Res);

        

        m_runSpeed = 15;
        m_attackSpeed = 0.66f;

        abType = monster.monsterType;
        elementType = monster.elementType;
        skin = monster.skin;
    }

    /// <summary>
    /// 应用战斗波entry的数据
    /// </summary>
    /// <param name="waveEntry"></param>
    public void ApplyWaveEntryData(StageWaveEntry waveEntry)
    {
        // If no level row matches realLevel, both the level coefficient and the HP coefficient
        // stay at 1.
        MonsterLevelExcelEntity monsterLevelEntity = DataWithIDManager<MonsterLevelExcelEntity, int>.Instance.GetDataByID(waveEntry.realLevel);
        float monsterLevelCoeff = 1;
        if(monsterLevelEntity != null)
        {
            monsterLevelCoeff = monsterLevelEntity.monsterLevelCoeff;
        }
        float monsterHpCoeff = 1;
        if(monsterLevelEntity != null)
        {
            monsterHpCoeff = monsterLevelEntity.hpCoeff;
        }
        // If no type row matches, the base is Life 100 and 1 for each other stat.
        MonsterTypeExcelEntity monsterTypeEntity = DataWithIDManager<MonsterTypeExcelEntity, int>.Instance.GetDataByID(waveEntry.type);
        Dictionary<AttributeType, float> monsterTypeBaseDict = new Dictionary<AttributeType, float>();
        if (monsterTypeEntity != null)
        {
            monsterTypeBaseDict = monsterTypeEntity.monsterTypeAttributeBase;
        }else
        {
            monsterTypeBaseDict.Add(AttributeType.Life, 100);
            monsterTypeBaseDict.Add(AttributeType.Atk, 1);
            monsterTypeBaseDict.Add(AttributeType.Def, 1);
            monsterTypeBaseDict.Add(AttributeType.Dex, 1); 
            monsterTypeBaseDict.Add(AttributeType.Agi, 1);
            monsterTypeBaseDict.Add(AttributeType.Res, 1);
        }
        // If no count row matches waveCount, every multiplier is 1.
        MonsterCountExcelEntity monsterCountEntity = DataWithIDManager<MonsterCountExcelEntity, int>.Instance.GetDataByID(waveEntry.waveCount);
        Dictionary<AttributeType, float> monsterCountDict = new Dictionary<AttributeType, float>();
        if (monsterCountEntity != null)
        {
            monsterCountDict = monsterCountEntity.monsterCountCoeff;
        }else
        {
            monsterCountDict.Add(AttributeType.Life, 1);
            monsterCountDict.Add(AttributeType.Atk, 1);
            monsterCountDict.Add(AttributeType.Def, 1);
            monsterCountDict.Add(AttributeType.Dex, 1);
            monsterCountDict.Add(AttributeType.Agi, 1);
            monsterCountDict.Add(AttributeType.Res, 1);
        }
        unitLevel = waveEntry.realLevel;
        m_size = waveEntry.size * BattleContorller.Instance.ALL_MODEL_SIZE;
        // Unlike the constructors' 0.01 floor, a zero or negative wave size falls back to the
        // plain global scale.
        m_size = (m_size > 0 ? m_size : 1 * BattleContorller.Instance.ALL_MODEL_SIZE);
        onHitPassive = OnHitPassiveController.createPassive(waveEntry.onHitPassiveStr);
        // A fresh attribute set discards the monster row's stats. Each stat is type base × count
        // multiplier × level coefficient, and Life alone also gets the HP coefficient. For
        // example, Life 100 × 1.5 × 2 × 1.2 = 360. The table dictionaries must hold all six keys,
        // or the indexer throws.
        totalAttr = new HeroTotalAttribute();
        addAttribute(AttributeType.Life, Mathf.Round(monsterTypeBaseDict[AttributeType.Life] * monsterCountDict[AttributeType.Life] * monsterLevelCoeff * monsterHpCoeff));
        addAttribute(AttributeType.Atk, Mathf.Round(monsterTypeBaseDict[AttributeType.Atk] * monsterCountDict[AttributeType.Atk] * monsterLevelCoeff));
        addAttribute(AttributeType.Def, Mathf.Round(monsterTypeBaseDict[AttributeType.Def] * monsterCountDict[AttributeType.Def] * monsterLevelCoeff));
        addAttribute(AttributeType.Agi, Mathf.Round(monsterTypeBaseDict[AttributeType.Agi] * monsterCountDict[AttributeType.Agi] * monsterLevelCoeff));
        addAttribute(AttributeType.Dex, Mathf.Round(monsterTypeBaseDict[AttributeType.Dex] * monsterCountDict[AttributeType.Dex] * monsterLevelCoeff));
        addAttribute(AttributeType.Res, Mathf.Round(monsterTypeBaseDict[AttributeType.Res] * monsterCountDict[AttributeType.Res] * monsterLevelCoeff));
    }

    /// <summary>
    /// Rebuilds Life from the boss's maxHp alone. The old Life entry is removed first, so the old
    /// value does not remain alongside the new one.
    /// </summary>
    public void ApplyRaidBossHPBuff(RaidBossDBEntity raidBoss)
    {
        var hp = raidBoss.maxHp;
        totalAttr.attributes.Remove(AttributeType.Life);
        addAttribute(AttributeType.Life, hp);
    }

    /// <summary>
    /// Wraps a value as a hero-sourced single attribute and hands it to plusSingleAttr.
    /// </summary>
    void addAttribute(AttributeType attrType, float value)
    {
        totalAttr.plusSingleAttr(new HeroSingleAttribute()
        {
            attributeType = attrType,
            valueFromHero = value,
        });
    }

    /// <summary>
    /// MemberwiseClone is shallow, so lists, arrays, heroData and fightData are shared with the
    /// original. Only totalAttr is replaced, with totalAttr.clone().
    /// </summary>
    public BattleUnitData clone()
    {
        BattleUnitData cloned = (BattleUnitData)this.MemberwiseClone(); 
        cloned.totalAttr = totalAttr.clone();
        return cloned;
    }

    /// <summary>
    /// Does nothing while fightData is null.
    /// </summary>
    public void recordDamage(long damage)
    {
        if(fightData != null)
        {
            fightData.damageAmount += damage;
        }
    }
    /// <summary>
    /// Does nothing while fightData is null.
    /// </summary>
    public void recordHeal(long heal)
    {
        if(fightData != null)
        {
            fightData.healAmount += heal;
        }
    }
}
