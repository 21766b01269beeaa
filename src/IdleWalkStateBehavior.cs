using UnityEngine;

/// <summary>
/// On a unit's idle and walk states: IsIdleOrWalk is true while the animator is in one of them.
/// </summary>
public class IdleWalkStateBehavior : StateMachineBehaviour
{
    private bool m_isIdleOrWalk = true;
    public bool IsIdleOrWalk
    {
        get
        {
            return m_isIdleOrWalk;
        }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_isIdleOrWalk = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_isIdleOrWalk = false;
    }
}
