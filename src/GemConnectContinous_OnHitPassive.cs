/*
 * Handles normal attacks from other units. A chain of at least gemCount gems gets skillFinalRatio
 * -ceil(100/timeCount). A shorter chain is zeroed, reassigned to the receiver and given ratio 100.
 * Every other hit is zeroed.
 */
using UnityEngine;

public class GemConnectContinous_OnHitPassive : OnHitPassiveBase {
    private int gemCount;
    private int timeCount;
    public GemConnectContinous_OnHitPassive(int gemCount, int timeCount) {
        this.gemCount = gemCount;
        this.timeCount = timeCount;
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        if (attackData.caster != recieveUnit && attackData.skillInput.triggerType == OSkillTriggerType.NormalAttack) {
            if (attackData.skillInput.triggerGems >= gemCount) {
                // true but counter;
                attackData = setToZeroDamage(attackData);

                // Example: timeCount 4 gives 25, so the ratio is -25. With gemCount 3, triggerGems
                // must be 3 or more.
                var percent = 100.0f / timeCount;
                var realPercent = -1 * Mathf.CeilToInt(percent);
                attackData.skillAttack.damage.skillFinalRatio = realPercent;
            } else {
                // false;
                attackData = setToZeroDamage(attackData);
                // The receiving unit becomes the caster, so the reset hit counts as its own, with
                // final ratio 100.
                attackData.caster = recieveUnit;
                attackData.skillAttack.damage.skillFinalRatio = 100f;
            }
        } else {
            attackData = setToZeroDamage(attackData);
        }
        return attackData;
    }

    public override string GetString() {
        string onHitString = string.Empty;
        onHitString = PanelContentExcelManager.GetContentText("GemConnectContinous");
        // The template takes timeCount as {0} and gemCount as {1}.
        onHitString = string.Format(onHitString, timeCount, gemCount);

        return onHitString;
    }
}
