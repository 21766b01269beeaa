/*
 * Calls showOver on the sweep result popup singleton each time the attached animator state is
 * entered.
 */
using UnityEngine;

/// <summary>
/// アニメーションの Behaviour です。
/// </summary>
public class NewSweepResult_ShowOverBehavior : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UI_NewSweepResultPopUp.Instance.showOver();
    }
}
