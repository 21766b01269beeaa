/*
 * On entering the attached animator state, the hero detail panel singleton is asked to show its
 * star-up information.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class StarUpAnimationExitState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_HeroDetailPanel.Instance.showStarUpInfo();
        }
    }
}
