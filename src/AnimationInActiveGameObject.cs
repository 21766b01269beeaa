/*
 * Two state behaviours end an animated object's life: one deactivates the object when its state is
 * entered, the other destroys it when its state is exited.
 */
using UnityEngine;

public class AnimationEnter_InActiveGameObjectState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            animator.gameObject.SetActive(false);
        }
    }

}

public class StateExit_DestroyGameObject : StateMachineBehaviour
{
    /// <summary>
    /// Hooks the exit rather than the entry, so the object stays alive for as long as the state is
    /// playing.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            Destroy(animator.gameObject);
        }
    }

}
