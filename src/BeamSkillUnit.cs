/*
 * Runs the stretch, widen, hold and fade beam sequence as a standalone component, with an optional
 * HOLD pause between stretching and widening and with particle effects played at the far end.
 * Awake captures the start and end points and the cap offsets, Start begins FORWARD, and Update
 * steps one phase per frame using the shared m_timeCounter. Callers can re-aim it between two
 * points with initialize(startPos, endPos), cut the pause short with holdCancel and read progress
 * through State. When finished it restarts if m_loop is set and otherwise deactivates its
 * GameObject rather than destroying it.
 */
using UnityEngine;
using System;

public class BeamSkillUnit : MonoBehaviour
{
	public enum BeamState
	{
		NONE = 0,
		FORWARD,
		HOLD,
		GROW,
		HIT,
		FADE,
		END,
	}

	[SerializeField] private Transform                 m_top;
	[SerializeField] private Transform                 m_main;
	[SerializeField] private Transform                 m_bottom;
	[SerializeField] private ParticleSystem[]          m_effects;
	/// <summary>
	/// Upper bound for the caps' y scale in sizeChange; the body keeps widening beyond it.
	/// </summary>
	[SerializeField] private float                     m_topBottomMaxSize = 3f;
	
	[SerializeField] protected SkillAttackCollider     m_atkCollider;

	[Range(0,360)] public float m_angleDegree;
	public float                        m_targetLength = 100f;
	public float                        m_targetSize = 20f;
	public float                        m_forwardTime = 1f;
	public float                        m_holdTime = .5f;
	public float                        m_growTime = .5f;
	public float                        m_hitTime = 2f;
	public float                        m_fadeTime = .5f;
	[SerializeField] private bool       m_loop;

	protected Vector3                       m_startPos;
	/// <summary>
	/// Far end of the beam in world space; growUpdate moves the particle effects there.
	/// </summary>
	protected Vector3                       m_endPos;
	//private
	protected float                     m_topY;
	protected float                     m_bottomY;
	
	protected float                     m_currentSize;
	protected float                     m_currentLength;
	protected float                     m_currentAngle;
	protected bool m_isFinished;

	protected float                     m_size = 1f;
	protected float                     m_length = 1f;
	
	protected BeamState                 m_state;
	protected float                     m_timeCounter;
	
	//getter
	public BeamState State { get { return m_state; } }
	public SkillAttackCollider AttackCollider { get { return m_atkCollider; } }

	//method

    void Awake()
    {
		// Running in Awake lets code that instantiates the beam override the endpoints with
		// initialize(startPos, endPos) before Start begins the FORWARD phase.
		initialize();
    }
	// Use this for initialization
	void Start ()
	{
		startBeam();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_isFinished)
		{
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
				case BeamState.HOLD:
					holdeUpdate();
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
					m_isFinished = true;
					break;
			}
		}
		else if (m_loop)
		{
			startBeam();
			m_isFinished = false;
		}
		else
		{
			// Deactivation rather than Destroy keeps the object in the scene.
			gameObject.SetActive(false);
		}
	}

	protected virtual void forwardUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_forwardTime)
		{
			m_timeCounter = 0;
			// A zero or negative m_holdTime skips HOLD and goes straight to GROW.
			if (m_holdTime > 0f)
			{
				m_state = BeamState.HOLD;
			}
			else
			{
				m_state = BeamState.GROW;
			}
				m_length = m_targetLength;
		}
		else
		{
			m_length = m_targetLength * (m_timeCounter / m_forwardTime);
		}
		
		lengthChange();
	}

	protected virtual void holdeUpdate()
	{
		m_timeCounter += Time.deltaTime;
		// HOLD only waits: the length stays at m_targetLength and the width at its starting value
		// until the timer runs out or holdCancel cuts it short.
		if (m_timeCounter >= m_holdTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.GROW;
		}
	}

	protected virtual void growUpdate()
	{
		m_timeCounter += Time.deltaTime;
		if (m_timeCounter >= m_growTime)
		{
			m_timeCounter = 0;
			m_state = BeamState.HIT;
			m_size = m_targetSize;

			if (m_atkCollider != null)
			{
				m_atkCollider.IsAtkEnable = true;
			}

			if (m_effects != null)
			{
				foreach (ParticleSystem effect in m_effects)
				{
					// Effects start at the far end only once full width is reached, tilted 75
					// degrees about the x axis.
					effect.transform.position = m_endPos;
					effect.transform.rotation = Quaternion.Euler(75, 0, 0);
					effect.Play();
				}
			}
		}
		else
		{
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

		if (m_currentSize < m_topBottomMaxSize)
		{
			m_top.localScale = new Vector3(m_top.localScale.x, m_currentSize, m_top.localScale.z);
			m_bottom.localScale = new Vector3(m_bottom.localScale.x, m_currentSize, m_bottom.localScale.z);
		}
		else
		{
			m_top.localScale = new Vector3(m_top.localScale.x, m_topBottomMaxSize, m_top.localScale.z);
			m_bottom.localScale = new Vector3(m_bottom.localScale.x, m_topBottomMaxSize, m_bottom.localScale.z);
		}

		m_top.localPosition = new Vector3(m_top.localPosition.x, m_topY * m_currentSize, m_top.localPosition.z);
		m_bottom.localPosition = new Vector3(m_bottom.localPosition.x, m_bottomY * m_currentSize, m_bottom.localPosition.z);
	}

	protected void lengthChange()
	{
		m_currentLength = m_length;

		// The x scale is length / 2.56, so a length of 100 gives 39.0625; there is no facing flip
		// here, so direction comes only from the rotation.
		float temp = m_currentLength / 2.56f;

		transform.localScale = new Vector3(temp, transform.localScale.y, transform.localScale.z);
	}

	//public
	public void initialize()
	{
		//set start, end pos
		m_startPos = transform.position;
		
		// Without explicit endpoints, the end point is the current position plus m_targetLength
		// times the vector MathHelper gives for m_angleDegree.
		Vector2 unitVec = MathHelper.vector2OfDegree(m_angleDegree);

		m_endPos = new Vector3(m_startPos.x, m_startPos.y, m_startPos.z) + m_targetLength * new Vector3(unitVec.x, unitVec.y); 


		m_topY = m_top.localPosition.y;
		m_bottomY = m_bottom.localPosition.y;

		m_state = BeamState.NONE;

		if (m_atkCollider != null)
		{
			// Only this overload touches the collider; the two-point overload leaves its state
			// unchanged.
			m_atkCollider.IsAtkEnable = false;
		}
	}

	public void initialize(Vector3 startPos, Vector3 endPos)
	{
		//set start, end pos
		m_startPos = startPos;
		m_endPos = endPos;
		
		transform.position = m_startPos;

		Vector2 diffVec2 = new Vector2(m_endPos.x - m_startPos.x, m_endPos.y - m_startPos.y);

		// Length ignores z, so a start of (0,0) and an end of (3,4) give 5.
		m_targetLength = diffVec2.magnitude;

		// Rotates the beam to point from the start toward the end.
		angleChange(MathHelper.degreeOfVector2(diffVec2));

		m_topY = m_top.localPosition.y;
		m_bottomY = m_bottom.localPosition.y;
		
		m_state = BeamState.NONE;
	}

	public void startBeam()
	{
		m_size = .5f;
		m_length = 0;
		
		sizeChange();
		lengthChange();
		
		m_state = BeamState.FORWARD;
		m_timeCounter = 0f;
	}

	public void angleChange(float angle)
	{
		m_angleDegree = m_currentAngle = angle;

		// Only angles above 360 are wrapped for the rotation, while m_angleDegree keeps the raw
		// value.
		if (m_currentAngle > 360f)
		{
			m_currentAngle %= 360f;
		}
		transform.localRotation = Quaternion.Euler(0f, 0f, m_currentAngle);
	}

	public void holdCancel()
	{
		// Ignored outside HOLD; inside it, GROW starts at once with a fresh timer.
		if (m_state == BeamState.HOLD)
		{
			m_timeCounter = 0;
			m_state = BeamState.GROW;
		}
	}

	public void setRenderLayer(string layerName)
	{
		//set effect layer
		foreach (ParticleSystem effect in m_effects)
		{
			ParticleSystemRenderer renderer = effect.GetComponent<ParticleSystemRenderer>();
			renderer.sortingLayerName = layerName;
		}

		m_top.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		m_main.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
		m_bottom.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layerName;
	}
}
