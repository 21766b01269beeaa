/*
 * Gem behaviour for a wildcard gem that can extend a line but never start one, following a normal
 * or rainbow gem. Normal gems also accept a rainbow as the last gem, so a rainbow lets a line
 * change owner. On fever entry the gem becomes a fever gem for a random character, and its own
 * onExitFever does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using Dorvimex.Game.Utilities;
using ProtoBuf;

[ProtoContract]
public class Rainbow_ReGemFunc : ReGemFuncBase {

    public Rainbow_ReGemFunc() { }

    public Rainbow_ReGemFunc(ReGemContainer _gemContainer) : base(_gemContainer) {
        this._gemFuncType = RG_GemFuncType.Rainbow_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.Sequence;
        this._comboTextRule = RG_ComboTextRule.Last;
    }

    public override void setPic() {
        base.setPic();

        if (this.gemContainer != null) {
            this.gemContainer.imgMask.transform.localScale = Vector3.one;
            this.gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = Vector2.one * 65f;
            this.gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_RAINBOW_GEM;
            this.gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_RAINBOW_GEM;
            this.gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_RAINBOW_GEM;
        }
    }


    public override bool isConnectAble(ReGemConnectLine gridLine) {
        if (gridLine.list.Count == 0) {
            // An empty line rejects the rainbow, so it cannot be the first gem.
            return false;
        }

        ReGemFuncBase lastGemFunc = gridLine.list.Last().item1.gemFunction;
        switch (lastGemFunc.gemFuncType) {
            case RG_GemFuncType.Rainbow_ReGemFunc:
            case RG_GemFuncType.Normal_ReGemFunc:
                return true;
        }

        return false;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer) {
        return new Rainbow_ReGemFunc(gemContainer);
    }

    public override void onEnterFever() {
        if (this.gemContainer != null) {
            // Integer Random.Range excludes the upper bound, so the owner falls between 0 and
            // HEROES_PER_TEAM - 1.
            int randomChar = Random.Range(0, GameDefinitions.Instance.HEROES_PER_TEAM);
            this.gemContainer.gemFunction = new Fever_ReGemFunc(this.gemContainer, randomChar);
            // Redraws through the container so the new fever function sets the sprites.
            this.gemContainer.setPic();
        }
    }

    public override void onExitFever() {
    }
}
