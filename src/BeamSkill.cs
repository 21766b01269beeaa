/*
 * Animates a beam attack made of a top cap, a main body and a bottom cap, and switches its damage
 * collider on only while the beam is at full width. Start places the object through initialize,
 * then startBeam puts it in FORWARD. Each frame Update runs one phase method, which advances the
 * shared m_timeCounter, interpolates m_length or m_size, and moves to the next state with the
 * counter reset. FORWARD stretches the beam, GROW widens it and enables damage, HIT holds it, FADE
 * narrows it to zero, and END raises the finish callback; afterwards the beam restarts if m_loop
 * is set and otherwise destroys its GameObject.
 */
using UnityEngine;
using System;

public class BeamSkill : BaseSkill
{
	public enum BeamState
	{
		NONE = 0,
		FORWARD,
		GROW,
		HIT,
		FADE,
		END,
	}

	[SerializeField] private Transform                 m_top;
	[SerializeField] private Transform                 m_main;
	[SerializeField] private Transform                 m_bottom;
	[SerializeField] protected SkillAttackCollider     m_atkCollider;
	[Range(0f, 360f)] public float                     m_angleDegree;
	public bool                                        m_loop;

	public float                        m_targetLength = 100f;
	public float                        m_targetSize = 20f;
	public float                        m_forwardTime = 1f;
	public float                        m_growTime = .5f;
	public float                        m_hitTime = 2f;
	public float                        m_fadeTime = .5f;
	public float                        m_beamHitRatio = 0.2f;



	//private
	protected float                     m_topY;
	/// <summary>
	/// Rest offsets of the caps, read once in initialize; sizeChange multiplies them by the current
	/// size.
	/// </summary>
	protected float                     m_bottomY;
	
	protected float                     m_currentSize;
	protected float                     m_currentLength;
	protected float                     m_currentAngle;

	protected float                     m_size = 1f;
	protected float                     m_length = 1f;

	protected BeamState                 m_state;
	/// <summary>
	/// Seconds spent in the current phase; each phase method resets it to 0 when it hands over to
	/// the next state.
	/// </summary>
	protected float                     m_timeCounter;
	private bool                        m_angleMirrored;



	//method

    void Awake()
    {
		m_skillType = SkillType.BEAM;
    }
	// Use this for initialization
	void Start ()
	{
		initialize();
		startBeam();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!IsFinished)
		{
			if (m_currentAngle != m_angleDegree)
			{
				angleChange();
			}

			switch (m_state)
			{
				case BeamState.NONE:
					if (m_size != m_currentSize)
					{
						sizeChange();
					}
					if (m_length != m_currentLength)
					{
						lengthChange();
					}
					break;
				case BeamState.FORWARD:
					forwardUpdate();
					break;
				case BeamState.GROW:
					growUpdate();
					break;
				case BeamState.HIT:
					hitUpdate();
					break;
				case BeamState.FADE:
					fadeUpdate();
					break;
				case BeamState.END:
					// Setting m_isFinished stops the state machine; the optional m_skillFinish
					// callback is invoked in the same frame.
					m_isFinished = true;
					if (m_skillFinish != null)
					{
						m_skillFinish();
					}
					break;
			}
		}
		else if (m_loop)
		{
			// startBeam resets size, length, state and timer but initialize is not rerun, so the
			// position and collider wiring from the first start are kept.
			startBeam();
			m_isFinished = false;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	protected virtual void forwardUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_forwardTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.GROW;
			m_length = m_targetLength;
		}
		else
		{
			// Linear stretch: with m_targetLength 100 and m_forwardTime 1, a counter of 0.25 gives
			// a length of 25; the last frame snaps to exactly m_targetLength.
			m_length = m_targetLength * (m_timeCounter / m_forwardTime);
		}
		
		lengthChange();
	}

	protected virtual void growUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_growTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.HIT;
			// Full width is reached in the same frame the collider starts dealing damage, so hits
			// land only during HIT.
			m_size = m_targetSize;

			if (m_atkCollider != null)
			{
				m_atkCollider.IsAtkEnable = true;
			}
		}
		else
		{
			// Width grows linearly from 0: with m_targetSize 20 and m_growTime 0.5, a counter of
			// 0.25 gives 10, replacing the 0.5 set by startBeam.
			m_size = m_targetSize * (m_timeCounter / m_growTime);
		}

		sizeChange();
	}

	protected virtual void hitUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_hitTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.FADE;

			if (m_atkCollider != null)
			{
				m_atkCollider.IsAtkEnable = false;
			}
		}
	}
	
	protected virtual void fadeUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_fadeTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.END;
			m_size = 0f;
		}
		else
		{
			// Reverse of the grow ramp: with m_targetSize 20 and m_fadeTime 0.5, a counter of
			// 0.125 gives 20 * 0.375 / 0.5 = 15.
			m_size = m_targetSize * ((m_fadeTime - m_timeCounter) / m_fadeTime);
		}

		sizeChange();
	}

	protected void sizeChange()
	{
		if (m_size < 0f)
		{
			m_size = 0f;
		}

		m_currentSize = m_size;

		m_main.localScale = new Vector3(m_main.localScale.x, m_currentSize, m_main.localScale.z);

		// The caps follow the body width only up to 5; past that they stay at 5 while the body
		// keeps widening.
		if (m_currentSize < 5f)
		{
			m_top.localScale = new Vector3(m_top.localScale.x, m_currentSize, m_top.localScale.z);
			m_bottom.localScale = new Vector3(m_bottom.localScale.x, m_currentSize, m_bottom.localScale.z);
		}
		else
		{
			m_top.localScale = new Vector3(m_top.localScale.x, 5f, m_top.localScale.z);
			m_bottom.localScale = new Vector3(m_bottom.localScale.x, 5f, m_bottom.localScale.z);
		}

		// Cap positions scale with the width, so a rest offset of 0.5 at size 10 becomes 5 and the
		// caps stay on the body's edges.
		m_top.localPosition = new Vector3(m_top.localPosition.x, m_topY * m_currentSize, m_top.localPosition.z);
		m_bottom.localPosition = new Vector3(m_bottom.localPosition.x, m_bottomY * m_currentSize, m_bottom.localPosition.z);
	}

	protected void lengthChange()
	{
		m_currentLength = m_length;

		// The x scale is length / 4.54, so a length of 100 gives about 22.03, negated for a
		// left-facing caster so the beam extends the other way.
		float temp = m_currentLength / 4.54f;

		if (!m_facingRight)
		{
			temp *= -1f;
		}

		transform.localScale = new Vector3(temp, transform.localScale.y, transform.localScale.z);
	}

	protected void angleChange()
	{
		m_currentAngle = m_angleDegree;
		// Only values above 360 are wrapped, so 370 becomes 10; negative angles pass through
		// unchanged.
		if (m_currentAngle > 360f)
		{
			m_currentAngle %= 360f;
		}
		transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle);
	}

	private void OnHit(GameObject target)
	{
		BattleUnitController bot = target.GetComponent<BattleUnitController>();
		if (bot != null)
		{
			// Damage uses the shared hit routine with the owning controller as attacker; targets
			// without a BattleUnitController are ignored.
			BaseSkill.hitFunction(m_parentController, bot, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
		}
	}
	
	//public
	public override void initialize()
	{
		//set position
		if (m_skillTarget == null)
		{
			// Position source in priority order: the first target object, then the first target
			// position, otherwise the world origin.
			transform.position = Vector3.zero;
		}
		else if (m_skillTarget.ObjectList.Count > 0)
		{
			Vector3 newPos = m_skillTarget.ObjectList[0].transform.position;
			transform.position = newPos;
		}
		else if (m_skillTarget.PosList.Count > 0)
		{
			Vector3 newPos = m_skillTarget.PosList[0];
			transform.position = newPos;
		}
		else
		{
			transform.position = Vector3.zero;
		}

		// Captured here because startBeam's sizeChange scales these offsets right after.
		m_topY = m_top.localPosition.y;
		m_bottomY = m_bottom.localPosition.y;

		m_state = BeamState.NONE;

		if (m_atkCollider != null)
		{
			m_atkCollider.IsAtkEnable = false;
			// The collider starts disabled and reports contacts to OnHit until growUpdate enables
			// it.
			m_atkCollider.m_onHit = OnHit;
			m_atkCollider.setParent(m_parentController);
		}
	}

	public virtual void startBeam()
	{
		m_size = .5f;
		m_length = 0;

		// This runs on every start, including loop restarts, so a left-facing beam flips its x
		// scale each cycle; its angle is mirrored only on the first start.
		if (!m_facingRight)
		{
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			if (!m_angleMirrored)
			{
				// Reflects the angle across the x axis, so 30 becomes 330.
				m_angleDegree = 360f - m_angleDegree;
				m_angleMirrored = true;
			}
		}
		sizeChange();
		lengthChange();

		m_state = BeamState.FORWARD;
		m_timeCounter = 0f;
	}
}
