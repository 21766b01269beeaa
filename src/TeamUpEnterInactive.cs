/*
 * When the attached state is entered, tells the level-up popup to show its post-animation content,
 * then hides the level-up animation popup with Hide(false).
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class TeamUpEnterInactive : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_PlayerLevelUpPopUp.Instance.showAfterAnimation();
            UI_PlayerLevelUpAnimationPopUp.Instance.Hide(false);
        }
    }
}
