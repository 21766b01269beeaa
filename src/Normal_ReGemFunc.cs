/*
 * Gem behaviour for plain coloured gems owned by a character. The gem sprite comes from the
 * owner's colour index, and the skill icon is shown only when the owner index lies inside the
 * skill sprite list. A normal gem can start a line, or follow a normal gem of the same owner or a
 * rainbow gem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using ProtoBuf;

[ProtoContract]
public class Normal_ReGemFunc : ReGemFuncBase {

    private Normal_ReGemFunc() { }

    public Normal_ReGemFunc(ReGemContainer _gemContainer, int owningChar) : base(_gemContainer) {
        this._gemFuncType = RG_GemFuncType.Normal_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.Sequence;
        this._comboTextRule = RG_ComboTextRule.Last;
        this.owningChar = owningChar;
    }

    public override void setPic() {
        base.setPic();

        if (this.gemContainer != null) {
            this.gemContainer.imgMask.transform.localScale = Vector3.one;
            this.gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = Vector2.one * 65f;
            int gemSpriteIndex = ReGemController.Instance.getGemCharColor(this.owningChar);
            this.gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS[gemSpriteIndex];
            this.gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_NORMAL_GEMS[gemSpriteIndex];
            // Owners past the end of SPRITE_NORMAL_SKILLS get a hidden skill image instead of an
            // index out of range. For example, with four skill sprites, owner 4 shows no icon.
            if (owningChar < ReGemController.Instance.SPRITE_NORMAL_SKILLS.Count) {
                this.gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_NORMAL_SKILLS[owningChar];
                this.gemContainer.imgSkill.gameObject.SetActive(true);
            } else {
                this.gemContainer.imgSkill.gameObject.SetActive(false);
            }
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine) {
        if (gridLine.list.Count == 0) {
            return true;
        }

        // Only the last gem is checked. After owner 1, owner 1, rainbow, a gem of owner 2 may
        // still join.
        ReGemFuncBase lastGemFunc = gridLine.list.Last().item1.gemFunction;
        switch (lastGemFunc.gemFuncType) {
            case RG_GemFuncType.Normal_ReGemFunc:
                if (lastGemFunc.owningChar == this.owningChar) {
                    return true;
                }
                // A normal gem of another owner falls through to false, as does every type not
                // listed.
                break;
            case RG_GemFuncType.Rainbow_ReGemFunc:
                return true;
        }

        return false;
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer) {
        return new Normal_ReGemFunc(gemContainer, this.owningChar);
    }
}
