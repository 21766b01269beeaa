/*
 * Gem behaviour for a rock that takes several valid selections to break. Each selection that
 * reaches handleDestroyGem lowers a counter, and until the counter reaches zero the gem goes from
 * Selected back to Idle instead of being destroyed. The rock can only start a connect line and
 * draws the click-rock sprite on all three images.
 */
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;

using ProtoBuf;

[ProtoContract]
public class ClickRock_ReGemFunc : ReGemFuncBase {

    /// <summary>
    /// Number of hits needed to break the rock; clone passes it on, so a cloned rock starts with a
    /// full counter.
    /// </summary>
    [ProtoMember(50)]
    private int totalClickCount;
    /// <summary>
    /// Hits still left. clone does not copy it.
    /// </summary>
    [ProtoMember(60)]
    private int clickCount;

    public ClickRock_ReGemFunc() { }

    public ClickRock_ReGemFunc(ReGemContainer _gemContainer, int totalClickCount) : base(_gemContainer) {
        this.clickCount = totalClickCount;
        this.totalClickCount = totalClickCount;
        this._gemFuncType = RG_GemFuncType.ClickRock_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.InstantAll;
        this._comboTextRule = RG_ComboTextRule.None;
    }

    public override void setPic() {
        base.setPic();

        if (this.gemContainer != null) {
            this.gemContainer.imgMask.transform.localScale = Vector3.one;
            this.gemContainer.imgSkill.GetComponent<RectTransform>().sizeDelta = Vector2.one * 90f;
            this.gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_CLICK_ROCK;
            this.gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_CLICK_ROCK;
            this.gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_CLICK_ROCK;
        }
    }

    public override bool isConnectAble(ReGemConnectLine gridLine) {
        return gridLine.list.Count == 0;
    }

    public override void functionFromGemContainerSM(bool isEnterState, RG_GemState gemState) {
        base.functionFromGemContainerSM(isEnterState, gemState);
        if (isEnterState && gemState == RG_GemState.Destroying) {
            if (this.gemContainer != null && this.gemContainer.finalGemSlot != null) {
                ReGemEffectController.Instance.createNormalGemExplosion(this.gemContainer.finalGemSlot.middlePosition);
            }
        }
    }

    public override void handleDestroyGem() { // 当宝石连线有效 连线在宝石消失状态进行消除
        // Example: with 3, the first two calls leave 2 and 1 and return the gem to Idle, and the
        // third reaches 0 and destroys it. Starting at 0 or below breaks the rock on the first
        // call.
        clickCount -= 1;
        if (clickCount <= 0) {
            base.handleDestroyGem();
        } else {
            this.gemContainer.stateMachine.invokeTransition(RG_GemTransition.Selected_To_Idle);
        }
    }

    public override ReGemFuncBase clone(ReGemContainer gemContainer) {
        return new ClickRock_ReGemFunc(gemContainer, totalClickCount);
    }

    /// <summary>
    /// Empty overrides stop the base from turning the rock into a fever gem or a normal gem.
    /// </summary>
    public override void onEnterFever() {
    }

    public override void onExitFever() {
    }
}
