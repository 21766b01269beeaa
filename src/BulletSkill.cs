/*
 * Drops a burst of bullets onto a target point from a line set back along the shooting direction.
 * initialize mirrors the angle for a left-facing caster and computes the spawn line and the
 * perpendicular spread. Update then spawns one bullet per random interval until m_maxBulletCount
 * exist, copying damage and the BulletUnitSetHelper settings onto each. Dead bullets are
 * deactivated rather than destroyed, so the skill finishes once every spawned bullet is inactive.
 * A looping skill then deletes its children and starts a new burst, and a non-looping one destroys
 * itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Spawn settings copied onto each bullet; the hit interval is copied only when m_onceHit is false,
/// and the live time only when m_destroyOnTime is true.
/// </summary>
public class BulletUnitSetHelper
{
	public bool m_destroyOnTime;
	public bool m_onceHit = true;
	public float m_keepHittingTimeInterval = 0.1f;
	public bool m_destroyOnGround = true;
	public float m_liveTime = 3f;
}

public class BulletSkill : BaseSkill
{
	public GameObject                   m_missleUnitPrefab;
	public int                          m_maxBulletCount = 5;
	/// <summary>
	/// Minimum and maximum seconds between shots; each gap is drawn at random from this range.
	/// </summary>
	public Vector2                      m_shootTimeInterval = new Vector2(0.1f, 0.3f);
	[Range(0,360)] public float         m_shootingDegree = 300;
	public Vector2                      m_targetPos = Vector2.zero;
	/// <summary>
	/// Half-width of the band across the flight path in which bullets spawn.
	/// </summary>
	public float                        m_range = 5f;
	public bool                         m_loop;

	//private
	private float                       m_timeCounter;
	private Queue<BulletSkillUnit>      m_fireballQueue = new Queue<BulletSkillUnit>();
	private Vector2                     m_startShootingPos;
	private Vector2                     m_shootingRangeVector;
	private float                       m_nextShootInterval;

	/// <summary>
	/// Distance from the target to the spawn line along the dominant axis of the shooting
	/// direction.
	/// </summary>
	private static float                m_startingY = 30f;
	private static float                m_startingX = 40f;

	private BulletUnitSetHelper m_bulletSetting = new BulletUnitSetHelper();

	//getter
	public BulletUnitSetHelper BulletSetting { get { return m_bulletSetting; } set { m_bulletSetting = value; } }

	void Awake()
	{
		m_skillType = SkillType.BULLET;
	}
	// Use this for initialization
	void Start ()
	{
		initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!IsFinished)
		{
			m_timeCounter += Time.deltaTime;

			//shoot fireball
			if (m_fireballQueue.Count < m_maxBulletCount)
			{
				if (m_timeCounter >= m_nextShootInterval)
				{
					singleShoot();
                    m_timeCounter = 0; 
					m_nextShootInterval = UnityEngine.Random.Range(m_shootTimeInterval.x, m_shootTimeInterval.y);
                }
			}
			else
			{
				// After the last shot the skill waits until every queued bullet's GameObject is
				// inactive.
				bool allInactive = true;
				foreach (BulletSkillUnit FireballUnit in m_fireballQueue)
				{
					if (FireballUnit.gameObject.activeSelf)
					{
						allInactive = false;
						break;
					}
				}

				m_isFinished = allInactive;
			}

			if (IsFinished && m_skillFinish != null)
			{
				m_skillFinish();
			}
		}
		else if (m_loop)
		{
			// Bullets are children of this object, so destroying the children and clearing the
			// queue discards the finished burst; the spawn line from initialize is reused.
			foreach (Transform skillUnit in transform)
			{
				Destroy(skillUnit.gameObject);
			}
			m_fireballQueue.Clear();
			m_timeCounter = 0;
			m_nextShootInterval = UnityEngine.Random.Range(m_shootTimeInterval.x, m_shootTimeInterval.y);
			m_isFinished = false;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	//public
	public override void initialize() 
	{
		Vector2 targetPos = Vector2.zero;
		if (m_skillTarget == null)
		{
			targetPos = m_targetPos;
		}
		else if (m_skillTarget.PosList.Count > 0)
		{
			Vector3 pos = m_skillTarget.PosList[0];
			targetPos = new Vector2(pos.x, m_skillTarget.PosList[0].y);
		}
		else
		{
			targetPos = m_targetPos;
		}

		if (!m_facingRight)
		{
			if(m_shootingDegree <= 180f)
			{
				// Mirrors horizontally: 30 becomes 150, and above 180 the angle reflects about
				// 270, so 300 becomes 240.
				m_shootingDegree = 180f - m_shootingDegree;
			}
			else
			{
				float temp2 = m_shootingDegree  - 270f;
				m_shootingDegree = 270f - temp2;
			}
		}

		//Calculate vairables
		Vector2 directionVector = new Vector2(Mathf.Cos(Mathf.Deg2Rad * m_shootingDegree), Mathf.Sin(Mathf.Deg2Rad * m_shootingDegree));
		if (Mathf.Abs(directionVector.y) >= Mathf.Abs(directionVector.x))
		{
			directionVector = directionVector.normalized * Mathf.Abs(m_startingY / directionVector.y);
		}
		else
		{
			directionVector = directionVector.normalized * Mathf.Abs(m_startingX / directionVector.x);
		}

		m_startShootingPos = targetPos - directionVector;
		// Rotating by -90 degrees gives roughly (y, -x), the perpendicular along which shots are
		// spread; for (17.32, -30) that is (-30, -17.32) before normalising.
		m_shootingRangeVector = new Vector2(Mathf.Cos(90f * Mathf.Deg2Rad) * directionVector.x + Mathf.Sin(90f * Mathf.Deg2Rad) * directionVector.y, 
		                                   -Mathf.Sin(90f * Mathf.Deg2Rad) * directionVector.x + Mathf.Cos(90f * Mathf.Deg2Rad) * directionVector.y);
		m_shootingRangeVector = m_shootingRangeVector.normalized;
		
		m_timeCounter = 0;
		m_nextShootInterval = UnityEngine.Random.Range(m_shootTimeInterval.x, m_shootTimeInterval.y);
	}
	
	private void singleShoot()
	{
		float randomRange = UnityEngine.Random.Range(-m_range, m_range);
		Vector3 pos = new Vector3(m_startShootingPos.x + randomRange * m_shootingRangeVector.x, m_startShootingPos.y + randomRange * m_shootingRangeVector.y, transform.position.z);
		GameObject missleUnit = Instantiate(m_missleUnitPrefab, pos, Quaternion.Euler(0f, 0f, m_shootingDegree)) as GameObject;
		missleUnit.transform.SetParent(transform);
		BulletSkillUnit skillUnit = missleUnit.GetComponent<BulletSkillUnit>();
		skillUnit.m_bulletDamageMultiple = m_skillDamageMultiple;
		skillUnit.m_bulletDamageAdd = m_skillDamageAdd;
		
		// Set before the bullet's Start runs, because Start derives its velocity from this degree;
		// the speed takes the default of 100 with no acceleration.
		skillUnit.LinePathInitialize(m_shootingDegree);
		skillUnit.setParent(m_parentController);
		// Keeps dead bullets as inactive objects so the check in Update can count them.
		skillUnit.m_removeAfterDead = false;

		//setting info
		skillUnit.m_onceHit = m_bulletSetting.m_onceHit;
		if (!skillUnit.m_onceHit)
		{
			skillUnit.m_keepHittingTimeInterval = m_bulletSetting.m_keepHittingTimeInterval;
		}
		skillUnit.m_destroyOnGround = m_bulletSetting.m_destroyOnGround;
		skillUnit.m_destroyOnTime = m_bulletSetting.m_destroyOnTime;
		if (skillUnit.m_destroyOnTime)
		{
			skillUnit.m_liveTime = m_bulletSetting.m_liveTime;
		}

		m_fireballQueue.Enqueue(skillUnit);
	}
}
