/*
 * When the attached state is entered, hides the chapter-open popup singleton by calling
 * Hide(false).
 */
using UnityEngine;

public class AnimationEnter_ChapterOpen : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (animator.gameObject != null)
		{
			UI_ChapterOpenPopUp.Instance.Hide (false);
        }
    }
}
