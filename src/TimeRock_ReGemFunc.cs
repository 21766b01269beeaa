/*
 * Gem behavior for a timed rock. Each update counts the timer down and fills the skill image as
 * time passes. When the timer runs out, it destroys the gem through the same flag-and-transition
 * path used by other special gems. Both times are serialized, so a saved gem keeps its progress.
 */
using UnityEngine;
using ProtoBuf;

[ProtoContract]
public class TimeRock_ReGemFunc : ReGemFuncBase {

    [ProtoMember(80)]
    float totalTime;
    [ProtoMember(90)]
    float curTime;

	public TimeRock_ReGemFunc():base() {}

	public TimeRock_ReGemFunc(ReGemContainer _gemContainer, float totalTime):base(_gemContainer) {
        this.curTime = totalTime;
        this.totalTime = totalTime;
		this._gemFuncType = RG_GemFuncType.TimeRock_ReGemFunc;
        this._destroyRule = RG_GemDestroyRule.InstantAll;
        this._comboTextRule = RG_ComboTextRule.None;
	}

    public override void setPic()
    {
        base.setPic();
        if (gemContainer != null)
        {
            gemContainer.imgMask.transform.localScale = Vector3.one;
            gemContainer.imgSkill.GetComponent<UnityEngine.RectTransform>().sizeDelta = Vector2.one * 90;
            gemContainer.imgGem.sprite = ReGemController.Instance.SPRITE_TIME_ROCK_GEM;
            gemContainer.imgMask.sprite = ReGemController.Instance.SPRITE_TIME_ROCK_GEM;
            gemContainer.imgSkill.sprite = ReGemController.Instance.SPRITE_TIME_ROCK_SKILL;
        }
    }

	public override void syncUpdate (float deltaTime)
	{
        curTime -= deltaTime;
        // Example: with totalTime 10 and curTime 6, ratio is 0.6 and the fill is 0.4; once curTime
        // drops below zero, the clamp holds the fill at 1.
        float ratio = Mathf.Clamp01(curTime / totalTime);
        gemContainer.imgSkill.fillAmount = 1 - ratio;
        // Destruction starts only after curTime goes below zero, and the flag keeps the transition
        // from repeating.
        if (!gemContainer.isSpecialDestroy && curTime < 0)
        {
            gemContainer.isSpecialDestroy = true;
            gemContainer.stateMachine.invokeTransition(RG_GemTransition.IdleSelected_To_Destroying);
        }
	}

	public override bool isConnectAble(ReGemConnectLine gridLine) {
		return false;
	}

	public override ReGemFuncBase clone(ReGemContainer gemContainer) {
		// The copy starts a full new countdown, because the constructor sets curTime to totalTime.
		return new TimeRock_ReGemFunc(gemContainer, totalTime);
	}

    public override void onEnterFever()
    {
    }

    public override void onExitFever()
    {
    }
}
