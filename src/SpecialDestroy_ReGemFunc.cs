/*
 * Gem behavior that destroys its gem at once. On its first update it flags the container as
 * specially destroyed and moves the state machine to Destroying; on entering that state it spawns
 * an explosion at the gem's final slot. It never joins a connect line, and its fever hooks do
 * nothing.
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
public class SpecialDestroy_ReGemFunc : ReGemFuncBase {

	public SpecialDestroy_ReGemFunc():base() {}

	public SpecialDestroy_ReGemFunc(ReGemContainer _gemContainer):base(_gemContainer) {
		this._gemFuncType = RG_GemFuncType.SpecialDestroy_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.InstantAll;
        this._comboTextRule = RG_ComboTextRule.None;
	}

	public override void syncUpdate (float deltaTime)
	{
        // The flag makes the transition fire only once, although syncUpdate keeps being called
        // every update.
        if (!gemContainer.isSpecialDestroy)
        {
            gemContainer.isSpecialDestroy = true;
            gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
	}

    public override void functionFromGemContainerSM(bool isEnterState, RG_GemState gemState)
    {
        if (isEnterState && gemState == RG_GemState.Destroying)
        {
            if (gemContainer != null && gemContainer.finalGemSlot != null)
                ReGemEffectController.Instance.createSpecialGemExplosion(gemContainer.finalGemSlot.middlePosition);
        }
    }

	public override bool isConnectAble(ReGemConnectLine gridLine) {
		return false;
	}

	/// <summary>
	/// The copy is built fresh around the given container rather than this one.
	/// </summary>
	public override ReGemFuncBase clone(ReGemContainer gemContainer) {
		return new SpecialDestroy_ReGemFunc(gemContainer);
	}

    public override void onEnterFever()
    {
    }

    public override void onExitFever()
    {
    }
}
