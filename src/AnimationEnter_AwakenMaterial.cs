/*
 * Deactivates the animator's own game object as soon as the attached state is entered.
 */
using UnityEngine;
using Dorvimex.Game.Entity;

public class AnimationEnter_AwakenMaterial : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		animator.gameObject.SetActive (false);
    }

}
