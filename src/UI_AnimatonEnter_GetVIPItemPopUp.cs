/*
 * When the attached state is entered, calls AfterHide on the VIP item popup singleton, then
 * deactivates the animated object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AnimatonEnter_GetVIPItemPopUp : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UI_GetVIPItemPopUp.Instance.AfterHide(); 

        if (animator.gameObject != null)
        {
            animator.gameObject.SetActive(false);
        }
    }


}
