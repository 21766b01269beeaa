using UnityEngine;

/// <summary>
/// Sits beside a Spine character's Animator and receives the animation events of its clips
/// (attackOn, attackOff, indexAttackOn, indexAttackOff, skillCast), passing each on to the
/// delegate that the unit or skill has set.
/// </summary>
public class SpineAnimationEvent : MonoBehaviour
{
	public delegate void AttackOn();
	public delegate void AttackOff();
	public delegate void IndexAttackOn(int index);
	public delegate void IndexAttackOff(int index);
	public delegate void OnSkillCast();

	public AttackOn m_attackOn;
	public AttackOff m_attackOff;
	public IndexAttackOn m_indexAttackOn;
	public IndexAttackOff m_indexAttackOff;
	public OnSkillCast m_onSkillCast;

	public void attackOn()
	{
		if (m_attackOn != null)
		{
			m_attackOn();
		}
	}

	public void attackOff()
	{
		if (m_attackOff != null)
		{
			m_attackOff();
		}
	}

	public void indexAttackOn(int index)
	{
		if (m_indexAttackOn != null)
		{
			m_indexAttackOn(index);
		}
	}

	public void indexAttackOff(int index)
	{
		if (m_indexAttackOff != null)
		{
			m_indexAttackOff(index);
		}
	}

	public void skillCast()
	{
		if (m_onSkillCast != null)
		{
			m_onSkillCast();
		}
	}
}
