/*
 * When the attached animator state is entered, hides the chapter-clear popup through its singleton
 * by calling Hide(false).
 */
using UnityEngine;


public class AnimationEnter_ChapterClear : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		if (animator.gameObject != null)
		{
			UI_ChapterClearPopUp.Instance.Hide (false);
        }
    }
}
