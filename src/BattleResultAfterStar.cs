/*
 * Animator state behaviour: whenever its state is entered on a live object, it tells the
 * battle-win result singleton to show its items.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class BattleResultAfterStar : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject != null)
        {
            UI_NewBattleResultWin.Instance.showItem();
        }
    }
}
