/*
 * Base for on-hit passives. apply takes the attack aimed at a unit and returns the data to use; by
 * default it passes the attack through. Subclasses share setToZeroDamage as their common reset.
 */
using UnityEngine;

public abstract class OnHitPassiveBase {
    protected OnHitPassiveBase() {
    }

    public virtual OFullAttackData apply(OFullAttackData attackData, BattleUnitController recieveUnit) {
        return attackData;
    }

    /// <summary>
    /// Resets the hit to a non-critical normal attack of type RatioOfMaxLife with every ratio and
    /// value zero, then returns it. Subclasses may set skillFinalRatio afterwards.
    /// </summary>
    protected OFullAttackData setToZeroDamage(OFullAttackData attackData) {
        attackData.skillInput.triggerType = OSkillTriggerType.NormalAttack;

        attackData.skillAttack.damage.isAbleToCritical = false;
        attackData.skillAttack.damage.damageType = DamageType.RatioOfMaxLife;
        attackData.skillAttack.damage.fromDamageType = DamageType.None;

        attackData.skillAttack.damage.skillFinalRatio = 0f;
        attackData.skillAttack.damage.skillAttackRatio = 0f;
        attackData.skillAttack.damage.skillAttackValue = 0f;
        attackData.skillAttack.damage.skillAdjustRatio = 0f;
        attackData.skillAttack.damage.skillAttackValue = 0f;

        return attackData;
    }

    public abstract string GetString();
}
