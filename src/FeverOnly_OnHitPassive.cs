/*
 * Zeroes hits from other units unless they were cast during fever. Fever hits and the unit's own
 * hits pass unchanged.
 */
using UnityEngine;

public class FeverOnly_OnHitPassive : OnHitPassiveBase {
    public FeverOnly_OnHitPassive() {
    }

    public override OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        if (attackData.caster != recieveUnit && (!attackData.isFeverCast)) {
            attackData = setToZeroDamage(attackData);
        }

        return attackData;
    }


    public override string GetString() {
        string onHitString = string.Empty;
        onHitString = PanelContentExcelManager.GetContentText("FeverOnly");
        return onHitString;
    }
}
