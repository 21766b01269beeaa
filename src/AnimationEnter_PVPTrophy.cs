/*
 * Tells the trophy rank-up popup singleton that its animation has ended when the attached state is
 * entered.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEnter_PVPTrophy : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		PVPTrophyRankUPPopup.Instance.endOfAnimation ();
	}
}
