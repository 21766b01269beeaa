using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Entity.Hero;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity.Hero.RankLevel;
using Dorvimex.Game.Entity.Hero.StarLevel;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameEvent.Implement;
using Dorvimex.Game.Entity.Items;
using DG.Tweening;

/// <summary>
/// On entering the state, lets the daily and achievement popup refresh using the animated object.
/// </summary>
public class AnimationEnter_RenewDaily : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only runs if the animated object still exists.
        if (animator.gameObject != null)
        {
            UI_DailyAndAchievementPopUp.Instance.renewAfterAnimation(animator.gameObject);
        }
    }
}
