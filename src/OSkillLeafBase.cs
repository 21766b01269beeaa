/*
 * A leaf effect that can follow the caster: after initialisation it attaches a TargetFollow that
 * tracks the caster, keeping the offset the object had when init ran.
 */
using UnityEngine;

public class OSkillLeafBase : OSkillBase
{
    public enum FollowTarget
    {
        NONE,
        CASTER,
    }
    public FollowTarget m_followTarget = FollowTarget.NONE;
    public override void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
    {
        base.init(caster, skillInput, parent, skillRoot);
        switch (m_followTarget)
        {
            case FollowTarget.NONE:
                break;
            case FollowTarget.CASTER:
                var followTarget = this.gameObject.GetComponent<TargetFollow>();
                if (followTarget == null)
                {
                    followTarget = this.gameObject.AddComponent<TargetFollow>();
                }
                followTarget.m_followTarget = caster.transform;
                // settingOneChild positions the object before calling init, so this offset keeps
                // the placement chosen there relative to the caster.
                followTarget.m_followOffset = transform.position - caster.transform.position; 
                break;
        }    
    }
}
