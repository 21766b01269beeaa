/*
 * When the attached state is entered, calls Hide(true) on the Farquest result panel singleton.
 */
using UnityEngine;

public class AnimationEnter_FarquestAnimation : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.gameObject != null)
		{
			UI_FarquestResult.Instance.Hide (true);
		}
	}
}
