using UnityEngine;

/// <summary>
/// On a unit's casting state: m_onCastingSkillTrigger runs on entering it and
/// m_onCastingSkillLeave on leaving it.
/// </summary>
public class CastingSkillStateBehavior : StateMachineBehaviour
{
    public delegate void OnCastingSkillTrigger();
    public delegate void OnCastingSkillLeave();

    public OnCastingSkillTrigger m_onCastingSkillTrigger;
    public OnCastingSkillLeave m_onCastingSkillLeave;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_onCastingSkillTrigger != null)
        {
            m_onCastingSkillTrigger();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_onCastingSkillLeave != null)
        {
            m_onCastingSkillLeave();
        }
    }
}
