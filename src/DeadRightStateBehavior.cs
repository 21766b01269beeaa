using UnityEngine;

/// <summary>
/// On a unit's dead state: m_isDeadEnd turns true once the dead animation has played through.
/// </summary>
public class DeadRightStateBehavior : StateMachineBehaviour
{
    public bool m_isDeadEnd = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_isDeadEnd = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateInfo.normalizedTime >= 1f)
        {
            m_isDeadEnd = true;
        }
    }
}
