/*
 * Filters hits on a unit. Each hit is first reset to zero damage by the base helper. An ultimate
 * cast by another unit then gets skillFinalRatio set to -ceil(100/count). The panel text puts
 * count into the "AnyUlt" template.
 */
using UnityEngine;

public class AnyUlt_OnHitPassive : OnHitPassiveBase {
    private int count;
    public AnyUlt_OnHitPassive(int count) {
        this.count = count;
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        if (attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.Ultimate) {
            attackData = setToZeroDamage(attackData);

            // Example: count 3 gives 100/3 = 33.33, which rounds up to 34, so the ratio becomes
            // -34.
            var percent = 100.0f / count;
            var realPercent = -1 * Mathf.CeilToInt(percent);
            attackData.skillAttack.damage.skillFinalRatio = realPercent;
        } else {
            attackData = setToZeroDamage(attackData);
        }

        return attackData;
    }


    public override string GetString() {
        string onHitString = string.Empty;
        onHitString = PanelContentExcelManager.GetContentText("AnyUlt");
        onHitString = string.Format(onHitString, count);

        return onHitString;
    }
}
