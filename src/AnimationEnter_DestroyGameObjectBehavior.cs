/*
 * Destroys the animator's game object on entering the attached state; Unity carries out the
 * destruction after the current frame's update.
 */
using UnityEngine;

public class AnimationEnter_DestroyGameObjectBehavior : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            Destroy(animator.gameObject);
        }
    }
}
