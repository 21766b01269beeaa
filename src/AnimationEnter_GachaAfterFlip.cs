/*
 * Calls showAfterFlip on the gacha result panel singleton whenever the attached state is entered.
 */
using UnityEngine;

public class AnimationEnter_GachaAfterFlip : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UI_NewGachaResultPopUpPanel.Instance.showAfterFlip();
    }
}
