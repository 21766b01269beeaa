/*
 * Lets through only non-normal attacks from another unit whose element ratio against the receiver
 * is above 1. Every other hit is zeroed.
 */
using UnityEngine;


public class RestraintElementOnly_OnHitPassive : OnHitPassiveBase {

    public RestraintElementOnly_OnHitPassive() {
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        // The ratio is computed before the caster check, so attackData.caster must be set.
        var restraint = recieveUnit.GetElementRatio(attackData.caster.Unit.Data.elementType, recieveUnit.Unit.Data.elementType);
        if (attackData.caster != recieveUnit && restraint>1&&attackData.skillInput.triggerType != OSkillTriggerType.NormalAttack) {
            // so goood;
        } else {
            attackData = setToZeroDamage(attackData);
        }

        return attackData;
    }


    public override string GetString() {
        string onHitString = string.Empty;
        onHitString = PanelContentExcelManager.GetContentText("RestraintElementOnly");

        return onHitString;
    }
}
