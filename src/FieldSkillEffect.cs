/*
 * Base for the visual part of a FieldSkill, which sets FacingRight, calls initialize, then calls
 * startEffct and polls IsFinish.
 */
using UnityEngine;

public abstract class FieldSkillEffect : MonoBehaviour {
	public float m_distance = 50f;

	protected bool m_isFinish = false;
	public bool IsFinish {
		get {
			return m_isFinish;
		}
	}

	protected bool m_isFacingRight = true;
	public bool FacingRight {
		get {
			return m_isFacingRight;
		}
		set {
			m_isFacingRight = value;
		}
	}

    public abstract void initialize();

    public abstract void startEffct();
}
