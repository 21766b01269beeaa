/*
 * Gem behaviour for numbered gems that merge and are cleared by sum. Each gem shows its
 * combineValue as text. A gem can start a line, or join one in which every gem is a combine gem,
 * the values add up exactly to its own, and the first gem has the same owner. When a gem lands,
 * onGemArrival looks at the next slot in the gravity direction. If that gem has the same owner and
 * value, it is destroyed and its value is added here, so equal pairs double.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using Dorvimex.Core.DataStructures;
using ProtoBuf;

[ProtoContract]
public class Combine_ReGemFunc : ReGemFuncBase {

    /// <summary>
    /// Number drawn on the gem. It grows when an equal neighbour merges into it.
    /// </summary>
    [ProtoMember(70)]
    public int combineValue = 1;

    public Combine_ReGemFunc() { }

    public Combine_ReGemFunc(ReGemContainer _gemContainer, int owningChar, int combineValue) : base(_gemContainer) {
        this._gemFuncType = RG_GemFuncType.Combine_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.Sequence;
        this._comboTextRule = RG_ComboTextRule.Last;
        this.owningChar = owningChar;
        this.combineValue = combineValue;
    }

    public override void setPic() {
        base.setPic();

        if (this.gemContainer != null) {
            this.gemContainer.imgMask.transform.localScale = Vector3.one;
            this.gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = Vector2.one * 65f;
            int gemSpriteIndex = ReGemController.Instance.getGemCharColor(this.owningChar);
            this.gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS[gemSpriteIndex];
            this.gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS[gemSpriteIndex];
            this.gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_NORMAL_SKILLS[owningChar];
            this.gemContainer.txtState.text = this.combineValue.ToString();
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine) {
        if (gridLine.list.Count == 0) {
            return true;
        }

        // Example: a line holding values 1 and 2 sums to 3, so only a value-3 gem with the first
        // gem's owner may join. Any non-combine gem in the line rejects at once.
        int sumValue = 0;
        foreach (DorvimexTuple<ReGemContainer, ReGemGridSlot> tuple in gridLine.list) {
            if (tuple.item1.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc) {
                Combine_ReGemFunc gemFunc = (Combine_ReGemFunc) tuple.item1.gemFunction;
                sumValue += gemFunc.combineValue;
            } else {
                return false;
            }
        }

        // The owner is checked only against the first gem in the line.
        if (this.combineValue == sumValue && this.owningChar == gridLine.list.First().item1.gemFunction.owningChar) {
            return true;
        }
        return false;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer) {
        return new Combine_ReGemFunc(gemContainer, this.owningChar, this.combineValue);
    }

    public override bool onGemArrival(ReGemGrid gemGrid) {
        // Looks one slot ahead of this gem's final slot along the controller's gravity direction.
        ReGemGridSlot nextSlot = gemGrid.getNextSlot(this.gemContainer.finalGemSlot, ReGemController.Instance.gravityDirection, 1);
        if (nextSlot != null && nextSlot.finalGem != null && nextSlot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Combine_ReGemFunc) {
            Combine_ReGemFunc nextCombineGem = (Combine_ReGemFunc) nextSlot.finalGem.gemFunction;
            if (nextCombineGem.owningChar == this.owningChar && nextCombineGem.combineValue == this.combineValue) {
                    // The neighbour is driven through Destroying into Disappear in one go. Its
                    // value is then added here and the picture is redrawn, so two gems of 2 become
                    // one gem of 4.
                    nextSlot.finalGem.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
                    nextSlot.finalGem.stateMachine.invokeTransition(RG_GemTransition.Detroying_To_Disappear);
                    this.combineValue += nextCombineGem.combineValue;
                    this.setPic();
                // False tells the caller that a merge happened. The base and the non-merge path
                // return true.
                return false;
            }
        }

        return true;
    }
}
