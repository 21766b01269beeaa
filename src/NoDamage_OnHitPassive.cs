/*
 * Zeroes every hit, including the unit's own, and has no panel text.
 */
using UnityEngine;

public class NoDamage_OnHitPassive : OnHitPassiveBase {
    public NoDamage_OnHitPassive() {
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        attackData = setToZeroDamage(attackData);
        return attackData;
    }

    public override string GetString() {
        return string.Empty;
    }
}
