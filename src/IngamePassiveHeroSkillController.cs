/*
 * Turns passive hero skills into agents that report attribute bonuses, then attaches them to
 * battle heroes by class and element. applyPassive first clears every hero's agent list. For each
 * hero it adds that hero's normal passives to all matching heroes and, when asked, the player's
 * permanent passives. Finally it asks each hero to recheck life. An agent answers either ratio or
 * adjust queries, depending on its attribute type. It returns zero for any other attribute, or
 * once its caster is dead.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class IngamePassiveHeroSkillAgent
{
    /// <summary>
    /// Null for permanent passives, so the dead-caster check never stops those agents.
    /// </summary>
    public BattleUnitController caster;
    public HeroSkillDBEntity heroSkill;
    /// <summary>
    /// Decides which query answers: ratio agents answer only getRatioValue, the others answer only
    /// getAdjustValue.
    /// </summary>
    public bool isRatio = true;

    public IngamePassiveHeroSkillAgent( HeroSkillDBEntity heroSkill, BattleUnitController caster = null)
    {
        this.caster = caster;
        this.heroSkill = heroSkill;

        // The listed attribute types give flat adjustments, and every other attribute type is
        // treated as a ratio.
        if ( heroSkill.excelData.passiveExcel.attributeType == AttributeType.CriticalMultiply
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.CriticalChance
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.DodgeChance
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.HitChance
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.BlockChance
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.PenetrateChance
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.LastDamageDecrease
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.LastDamageIncrease
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.LifeRegen
            || heroSkill.excelData.passiveExcel.attributeType == AttributeType.PVPDefence )
        {
            isRatio = false;
        }
        else
        {
            isRatio = true;
        }
        
    }

    public float getRatioValue( AttributeType attrType)
    {
        return getValue(attrType, true);
    }

    public float getAdjustValue( AttributeType attrType)
    {
        return getValue(attrType, false);
    }

    float getValue(AttributeType attrType, bool inputRatio)
    {
        // A dead caster yields zero for every query. A null caster always passes this check.
        if (caster != null && caster.IsDead) 
        {
        }
        else
        {
            // Both the kind and the attribute must match. A CriticalChance agent returns its level
            // value from getAdjustValue(CriticalChance), but zero from
            // getRatioValue(CriticalChance) or from a query for any other attribute.
            if (isRatio == inputRatio && attrType == heroSkill.excelData.passiveExcel.attributeType)
            {
                // The skill level is read on each query, so a level change shows without
                // rebuilding the agent.
                return heroSkill.excelData.passiveExcel.getValue(heroSkill.level);
            }
        }
        return 0.0f;
    }
}

public static class PassiveHeroSkillController
{
    public static void applyPassive( List<BattleUnitController> heroes, bool isApplyNormal = true, bool isApplyPermanent = true)
    {
        foreach( var heroC in heroes)
        {
            // Clearing first stops repeated calls from stacking agents, since the loops below only
            // add.
            heroC.Unit.Data.passiveSkillAgentList.Clear();
        }

        // A hero of a matching class and element, or the caster itself under Self, receives the
        // agent; a normal passive's one agent object is shared by all who receive it.
        foreach( var heroC in heroes)
        {
            if (isApplyNormal)
            {
                foreach (var skill in heroC.Unit.Data.m_skillList)
                {
                    // Only skills above level zero that are non-permanent passives with passive
                    // data count here.
                    if (skill.level > 0 && skill.excelData.isPassive && skill.excelData.passiveExcel != null && !skill.excelData.passiveExcel.isPermanentPassive)
                    {
                        var agent = new IngamePassiveHeroSkillAgent(skill, heroC);

                        // 將選類型配對成功的人塞進對應的裡面
                        foreach (var individualHero in heroes)
                        {
                            // The class matches when it is None or equals the hero's type. The
                            // element matches when it is Normal or equals the hero's element.
                            if( skill.excelData.passiveExcel.classType == AttributeType.None || skill.excelData.passiveExcel.classType == individualHero.Unit.Data.heroData.heroExcelEntity.heroType)
                            {
                                if (skill.excelData.passiveExcel.elementType == ElementType.Normal || skill.excelData.passiveExcel.elementType == individualHero.Unit.Data.heroData.heroExcelEntity.elementType)
                                {
                                    individualHero.Unit.Data.passiveSkillAgentList.Add(agent);
                                }
                            }
                            else if (skill.excelData.passiveExcel.classType == AttributeType.Self)
                            {
                                // Under Self, only the casting hero receives the agent, and only
                                // if the element check also passes.
                                if (skill.excelData.passiveExcel.elementType == ElementType.Normal || skill.excelData.passiveExcel.elementType == individualHero.Unit.Data.heroData.heroExcelEntity.elementType)
                                {
                                    if( heroC == individualHero)
                                        individualHero.Unit.Data.passiveSkillAgentList.Add(agent);
                                }
                            }
                        }
                    }
                }
            }
            // This block runs once per hero in the loop, so each pass adds the permanent passives
            // to that hero alone, and each matching hero receives each of them once.
            if (isApplyPermanent)
            {
                // Permanent passives come from every hero the player owns with a star count above
                // zero, not only from heroes in this battle.
                foreach ( var hero in DataManager.Instance.GetPlayerData.heroDictionary.Values)
                {
                    if (hero.star > 0)
                    {
                        foreach (var skill in hero.skillDict.Values)
                        {
                            if (skill.level > 0 && skill.excelData.isPassive && skill.excelData.passiveExcel != null && skill.excelData.passiveExcel.isPermanentPassive)
                            {
                                // A fresh agent with no caster is built on every outer pass.
                                // Unlike normal passives, heroes therefore never share a permanent
                                // agent object, and death does not switch it off.
                                var agent = new IngamePassiveHeroSkillAgent(skill);

                                // 將選類型配對成功的人塞進對應的裡面
                                foreach (var individualHero in heroes)
                                {
                                    if (skill.excelData.passiveExcel.classType == AttributeType.None || skill.excelData.passiveExcel.classType == individualHero.Unit.Data.heroData.heroExcelEntity.heroType)
                                    {
                                        if (skill.excelData.passiveExcel.elementType == ElementType.Normal || skill.excelData.passiveExcel.elementType == individualHero.Unit.Data.heroData.heroExcelEntity.elementType)
                                        {
                                            if (heroC == individualHero)
                                                individualHero.Unit.Data.passiveSkillAgentList.Add(agent);
                                        }
                                    }
                                    else if (skill.excelData.passiveExcel.classType == AttributeType.Self)
                                    {
                                        if (skill.excelData.passiveExcel.elementType == ElementType.Normal || skill.excelData.passiveExcel.elementType == individualHero.Unit.Data.heroData.heroExcelEntity.elementType)
                                        {
                                            if (heroC == individualHero)
                                                individualHero.Unit.Data.passiveSkillAgentList.Add(agent);
                                        }
                                    }
                                } 
                            }
                        }
                    }
                }
            }
        }

        foreach (var heroC in heroes)
        {
            // Runs after all agents are attached, so each life recheck sees that hero's full set
            // of agents.
            heroC.recheckLife();
        }
    }
}
