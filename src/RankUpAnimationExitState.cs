/*
 * When the attached state is entered, asks the hero detail panel singleton to show its rank-up
 * information.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class RankUpAnimationExitState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_HeroDetailPanel.Instance.showRankUpInfo();
        }
    }
}
