/*
 * When the attached state is entered, calls renewAfterAnimation on the daily-and-achievement popup
 * singleton, passing the animator's own game object so the popup receives that object.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class AnimationEnter_RenewDaily : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_DailyAndAchievementPopUp.Instance.renewAfterAnimation(animator.gameObject);
        }
    }
}
