using UnityEngine;

/// <summary>
/// Sits on the state that an animation reaches when it has played out, and calls m_onEnd on
/// entering it.
/// </summary>
public class EndStateBehavior : StateMachineBehaviour
{
    public delegate void OnEnd();
    public OnEnd m_onEnd;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_onEnd != null)
        {
            m_onEnd();
        }
    }
}
