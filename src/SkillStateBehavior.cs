using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On a unit's skill state: every callback in m_onSkillTriggerList runs, in the order added, on
/// entering the state, and m_onSkillLeave runs on leaving it.
/// </summary>
public class SkillStateBehavior : StateMachineBehaviour
{
    public delegate void OnSkillTrigger();
    public delegate void OnSkillLeave();

    public List<OnSkillTrigger> m_onSkillTriggerList = new List<OnSkillTrigger>();
    public OnSkillLeave m_onSkillLeave;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        foreach (OnSkillTrigger trigger in m_onSkillTriggerList)
        {
            if (trigger != null)
            {
                trigger();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_onSkillLeave != null)
        {
            m_onSkillLeave();
        }
    }
}
