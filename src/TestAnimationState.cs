/*
 * Exit-state behaviours. One refreshes the black background controller when its state is left, and
 * skips the call when no controller instance exists. Another deactivates the animated object on
 * exit.
 */
using UnityEngine;

public class AnimationExit_UpdateBlackBackground : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (UI_BlackBackgroundController.Instance != null)
            UI_BlackBackgroundController.Instance.UpdateBackground();
    }
}

public class AnimationExit_DestroyGameObjcetBehavior : StateMachineBehaviour
{
}

public class AnimationExit_InActiveGameObjectState : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            animator.gameObject.SetActive(false);
        }
    }

}
