/*
 * Works like AnyUlt but counts each hero once. The first ultimate from a given hero id gets ratio
 * -ceil(100/count). Repeats from the same hero, and all other hits, are zeroed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniqueUlt_OnHitPassive : OnHitPassiveBase {
    private int count;
    /// <summary>
    /// Hero ids already counted. The set lives as long as this passive instance and is never
    /// cleared.
    /// </summary>
    private HashSet<int> alreadyHitHeroes = new HashSet<int>();
    public UniqueUlt_OnHitPassive(int count) {
        this.count = count;
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        if (attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.Ultimate) {
            attackData = setToZeroDamage(attackData);
            if (!alreadyHitHeroes.Contains(attackData.caster.Unit.Data.heroData.heroId)) {
                // not in
                alreadyHitHeroes.Add(attackData.caster.Unit.Data.heroData.heroId);
				
                // Example: count 2 gives 50, so the ratio is -50.
                var percent = 100.0f / count;
                var realPercent = -1 * Mathf.CeilToInt(percent);
                attackData.skillAttack.damage.skillFinalRatio = realPercent;
            }
        } else {
            attackData = setToZeroDamage(attackData);
        }
        return attackData;
    }

    public override string GetString() {
        string onHitString = string.Empty;
        onHitString = PanelContentExcelManager.GetContentText("UniqueUlt");
        onHitString = string.Format(onHitString, count);

        return onHitString;
    }
}
