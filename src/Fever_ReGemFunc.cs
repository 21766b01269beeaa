/*
 * Gem behaviour for fever gems, drawn with the ultimate sprites, a mask scaled to 0.7 and a white
 * skill image. A fever gem can only start a connect line. Selecting it also takes every other
 * fever gem of the same owner on the grid that is Idle or Falling, so a single tap clears them
 * together under the InstantAll destroy rule. It keeps the base fever-exit handling, which swaps
 * it back to a normal gem of the same owner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;
using ProtoBuf;

[ProtoContract]
public class Fever_ReGemFunc : ReGemFuncBase {

    public Fever_ReGemFunc() { }

    public Fever_ReGemFunc(ReGemContainer _gemContainer, int owningChar) : base(_gemContainer) {
        this._gemFuncType = RG_GemFuncType.Fever_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.InstantAll;
        this._comboTextRule = RG_ComboTextRule.First;
        this.owningChar = owningChar;
    }

    public override void setPic() {
        base.setPic();

        if (this.gemContainer != null) {
            this.gemContainer.imgMask.transform.localScale = Vector3.one * 0.7f;
            this.gemContainer.imgSkill.color = Color.white;
            this.gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = Vector2.one * 90f;
            int gemSpriteIndex = ReGemController.Instance.getGemCharColor(this.owningChar);
            this.gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_ULTIMATE_GEMS[gemSpriteIndex];
            this.gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_ULTIMATE_GEMS[gemSpriteIndex];
            this.gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_ULTIMATE_SKILLS[owningChar];
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine) {
        return gridLine.list.Count == 0;
    }

    public override List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid) {
        // The base list already holds this gem and its slot. The scan below adds to it row by row
        // over realGridSlots.
        List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> ret = base.getSlotsIfSelectThisGem(gridLine, gemGrid);

        ReGemGridSlot gemGridSlot;
        ReGemGridSlot[,] ReGemGridSlots = gemGrid.realGridSlots;
        int rowNumber = ReGemGridSlots.GetLength(0);
        int columnNumber = ReGemGridSlots.GetLength(1);
        for (int i = 0; i < rowNumber; i++) {
            for (int j = 0; j < columnNumber; j++) {
                gemGridSlot = ReGemGridSlots[i, j];
                if (gemGridSlot.finalGem != null) {
                    // Only Idle or Falling gems qualify. Gems in any other state are skipped.
                    if (gemGridSlot.finalGem.currentState == RG_GemState.Idle || gemGridSlot.finalGem.currentState == RG_GemState.Falling) {
                        // ReferenceEquals leaves out this gem, which is already at the head of the
                        // list. Matching needs both the fever type and the same owner.
                        if (gemGridSlot.finalGem.gemFunction != null && !object.ReferenceEquals(gemGridSlot.finalGem.gemFunction, this)
                            && gemGridSlot.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Fever_ReGemFunc
                            && gemGridSlot.finalGem.gemFunction.owningChar == this.owningChar) {
                            ret.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(gemGridSlot.finalGem, gemGridSlot));
                        }
                    }
                }
            }
        }

        return ret;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer) {
        return new Fever_ReGemFunc(gemContainer, this.owningChar);
    }
}
