/*
 * Gem behavior for a character's ultimate gem. It shows art chosen by its owning character and can
 * only start a connect line. Selecting it returns the base selection plus every other idle or
 * falling normal or ultimate gem on the grid that belongs to the same character. Its combo text
 * rule is First, unlike the special gems that use None.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using ProtoBuf;
using UnityEngine.UI;

[ProtoContract]
public class Ultimate_ReGemFunc : ReGemFuncBase {

	public Ultimate_ReGemFunc():base() {}

	public Ultimate_ReGemFunc(ReGemContainer _gemContainer, int owningChar):base(_gemContainer) {
		this._gemFuncType = RG_GemFuncType.Ultimate_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.InstantAll;
        this._comboTextRule = RG_ComboTextRule.First;
		this.owningChar = owningChar;
	}

    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one * 0.7f;
            gemContainer.imgSkill.color = Color.white;
            gemContainer.imgSkill.GetComponent<UnityEngine.RectTransform>().sizeDelta = Vector2.one * 90;
            // The gem and mask sprites are indexed by the color ID mapped from the owning
            // character, not by the character number itself.
            int colorID = ReGemController.Instance.getGemCharColor(owningChar);
            gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_ULTIMATE_GEMS[colorID];
            gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_ULTIMATE_GEMS[colorID];
			// Skill sprites are indexed by character. For example, with three skill sprites,
			// characters 0 to 2 show an icon and character 3 has its skill image hidden.
			if (owningChar < ReGemController.Instance.SPRITE_ULTIMATE_SKILLS.Count)
			{
				gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_ULTIMATE_SKILLS[owningChar];
				gemContainer.imgSkill.gameObject.SetActive(true);
			}
			else
			{
				gemContainer.imgSkill.gameObject.SetActive(false);
			}
        }
    }

	public override bool isConnectAble(ReGemConnectLine gridLine) {
        // The gem can join only an empty line, so it can begin a line but never extend one.
        if (gridLine.list.Count == 0)
            return true;
        else
            return false;
	}

    public override List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> getSlotsIfSelectThisGem(ReGemConnectLine gridLine, ReGemGrid gemGrid)
    {
        List<DorvimexTuple<ReGemContainer, ReGemGridSlot>> gemSlots = base.getSlotsIfSelectThisGem(gridLine, gemGrid);
        ReGemGridSlot rgs;
        // Every slot is visited: x runs over dimension 0 and y over dimension 1.
        var slot = gemGrid.realGridSlots;
        var w = slot.GetLength(0);
        var h = slot.GetLength(1);
        for (int x = 0; x < w; x++)
        {
            for(int y = 0; y < h; y++)
            {
                rgs = slot[x, y];
                // A gem is added only if it has a function that is not this one, is Idle or
                // Falling, is of Normal or Ultimate type and has the same owningChar. Gems in any
                // other state are skipped.
                if (rgs.finalGem != null
                    && (rgs.finalGem.currentState == RG_GemState.Idle || rgs.finalGem.currentState == RG_GemState.Falling)
                    && rgs.finalGem.gemFunction != null
                    && rgs.finalGem.gemFunction != this
                    && (rgs.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Normal_ReGemFunc ||
                        rgs.finalGem.gemFunction.gemFuncType == RG_GemFuncType.Ultimate_ReGemFunc) 
                    && rgs.finalGem.gemFunction.owningChar == this.owningChar
                    )
                {
                    gemSlots.Add(new DorvimexTuple<ReGemContainer, ReGemGridSlot>(rgs.finalGem, rgs));
                }
            }
        }
        return gemSlots;
    }

	public override ReGemFuncBase clone(ReGemContainer gemContainer) {
		return new Ultimate_ReGemFunc(gemContainer, owningChar);
	}
}
