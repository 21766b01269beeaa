using UnityEngine;

/// <summary>
/// On a unit's attack state: calls m_onAtkEnd when the attack animation is left.
/// </summary>
public class AttackRightStateBehavior : StateMachineBehaviour
{
    public delegate void OnAtkEnd();
    public OnAtkEnd m_onAtkEnd;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_onAtkEnd != null)
        {
            m_onAtkEnd();
        }
    }
}
