/*
 * When the attached state is entered, sets the hero-show popup's state to "Done", then deactivates
 * the animated object itself.
 */
using UnityEngine;

public class AnimationEnter_GachaAnimationDone : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_GachaShowHeroPopUp.Instance.setState("Done");
            animator.gameObject.SetActive(false);
        }
    }
}
