/*
 * Abstract per-gem behaviour bound to a ReGemContainer. It covers drawing, whether the gem may
 * join a connect line, which gems a selection takes, destruction, fever, buffs and landing.
 * Subclasses set the type, destroy rule and combo-text rule in their constructors. These fields
 * and owningChar are protobuf members, but the container link is ignored, so an instance built by
 * the parameterless constructor has no container, and clone makes a copy bound to a given one.
 * Fever and buff reactions work by replacing the container's gemFunction with a new object of
 * another subclass.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using UnityEngine;

using ProtoBuf;

[ProtoContract]
[ProtoInclude(1000, typeof(ClickRock_ReGemFunc))]
[ProtoInclude(1001, typeof(Combine_ReGemFunc))]
[ProtoInclude(1002, typeof(Fever_ReGemFunc))]
[ProtoInclude(1003, typeof(Normal_ReGemFunc))]
[ProtoInclude(1004, typeof(Rainbow_ReGemFunc))]
[ProtoInclude(1005, typeof(TimeRock_ReGemFunc))]
[ProtoInclude(1006, typeof(Ultimate_ReGemFunc))]
[ProtoInclude(1007, typeof(SpecialDestroy_ReGemFunc))]
public abstract class ReGemFuncBase {

    [ProtoMember(10)]
    protected RG_GemFuncType _gemFuncType;
    [ProtoMember(20)]
    protected RG_GemDestroyRule _destroyRule;
    [ProtoMember(30)]
    protected RG_ComboTextRule _comboTextRule;

    [ProtoIgnore]
    private ReGemContainer _gemContainer;

    public abstract ReGemFuncBase clone(ReGemContainer gemContainer);

    /// <summary>
    /// Starts at -1 when no owner is given. IsRequired makes protobuf write it even at that
    /// default.
    /// </summary>
    [ProtoMember(40, IsRequired = true)]
    public int owningChar = -1;

    public ReGemFuncBase(ReGemContainer _gemContainer) {
        this._gemContainer = _gemContainer;
    }

    protected ReGemFuncBase() { }

    public RG_GemFuncType gemFuncType {
        get {
            return this._gemFuncType;
        }
    }

    public RG_GemDestroyRule destroyRule {
        get {
            return this._destroyRule;
        }
    }

    public RG_ComboTextRule comboTextRule {
        get {
            return this._comboTextRule;
        }
    }

    public ReGemContainer gemContainer {
        get {
            return this._gemContainer;
        }
    }

    /// <summary>
    /// Subclasses call this first and then set their sprites. This order keeps the value text that
    /// Combine writes afterwards.
    /// </summary>
    public virtual void setPic() {
        // No null check here, unlike most other base methods, so the container must be set.
        this.gemContainer.imgSkill.fillAmount = 1f;
        this.gemContainer.txtState.text = string.Empty;
    }

    public virtual void syncUpdate(float deltaTime) {
    }

    public virtual bool isConnectAble(ReGemConnectLine gridLine) {
        return true;
    }

    public virtual List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid) {
        List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> ret = new List<DorvimexTuple<ReGemContainer, ReGemGridSlot>>();

        // By default a selection takes only this gem and its final slot. Fever appends to this
        // list.
        DorvimexTuple<ReGemContainer, ReGemGridSlot> tuple = new DorvimexTuple<ReGemContainer, ReGemGridSlot>(this.gemContainer, gemContainer.finalGemSlot);
        ret.Add(tuple);

        return ret;
    }

    public virtual void functionFromGemContainerSM(bool isEnterState, RG_GemState gemState) {
        // On entering Destroying, the explosion is placed at the slot's middle position. It is
        // skipped when there is no container or slot.
        if (isEnterState && gemState == RG_GemState.Destroying) {
            if (this.gemContainer != null && this.gemContainer.finalGemSlot != null) {
                ReGemEffectController.Instance.createNormalGemExplosion(this.gemContainer.finalGemSlot.middlePosition);
            }
        }
    }

    public virtual void handleDestroyGem() { // 当宝石连线有效 连线在宝石消失状态进行消除
        if (this.gemContainer != null) {
            // The gem is only moved to Destroying here, and later steps are left to the state
            // machine. ClickRock calls this only once its counter runs out.
            this.gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
    }

    public virtual void onEnterFever() {
        if (this.gemContainer != null) {
            // Replaces this object in the container, so after the call this instance is no longer
            // the gem's function.
            this.gemContainer.gemFunction = new Fever_ReGemFunc(this.gemContainer, this.owningChar);
            this.gemContainer.setPic();
        }
    }

    public virtual void onExitFever() {
        if (this.gemContainer != null) {
            this.gemContainer.gemFunction = new Normal_ReGemFunc(this.gemContainer, this.owningChar);
            this.gemContainer.setPic();
        }
    }

    /// <summary>
    /// Decides whether a buff hits this gem. Up and Down test whether currentGemIndex.item2 is 1 or
    /// 0, Random gives an even chance, and RandomColor compares the owner with the buff's target.
    /// Any other buff type returns false.
    /// </summary>
    public virtual bool isEffectByBuff(GemBuffEffect gemBuff) {
        switch (gemBuff.buffType) {
            case GemBuffEffect.GemBuffType.DestroyGem_Ultimate:
                return this.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc;
            case GemBuffEffect.GemBuffType.DestroyGem_Normal:
                return this.gemFuncType == RG_GemFuncType.Normal_ReGemFunc;
            case GemBuffEffect.GemBuffType.DestroyGem_Up:
                return this.gemContainer != null && this.gemContainer.currentGemIndex.item2 == 1;
            case GemBuffEffect.GemBuffType.DestroyGem_Down:
                return this.gemContainer != null && this.gemContainer.currentGemIndex.item2 == 0;
            case GemBuffEffect.GemBuffType.DestroyGem_Random:
                return Random.Range(0, 2) == 0;
            case GemBuffEffect.GemBuffType.DestroyGem_All:
                return true;
            case GemBuffEffect.GemBuffType.DestroyGem_RandomColor:
                // This assumes a RandomColor buff is always a GemBuff_DestroyGem_RandomColor. Any
                // other object throws InvalidCastException.
                GemBuff_DestroyGem_RandomColor gemBuffDestroyGem = (GemBuff_DestroyGem_RandomColor) gemBuff;
                return this.owningChar == gemBuffDestroyGem.GetTargetColor();
        }
        return false;
    }

    public virtual void onBuffRealEffect(GemBuffEffect gemBuff) {
        if (this.gemContainer != null) {
            // Unlike the fever swaps, the new function is not redrawn here.
            this.gemContainer.gemFunction = new SpecialDestroy_ReGemFunc(this.gemContainer);
        }
    }

    /// <summary>
    /// Returns true by default. Combine returns false when it has merged with a neighbour.
    /// </summary>
    public virtual bool onGemArrival(ReGemGrid gemGrid) {
        return true;
    }
}
