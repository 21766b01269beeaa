/*
 * Moves a damaging projectile each frame along a straight line or a parabola and reacts to 2D
 * trigger contacts. Start computes the velocity for the chosen path, so LinePathInitialize or
 * ParabolaPathInitialize has to be called before it runs. On contact the bullet dies on
 * Ground-tagged colliders when m_destroyOnGround is set, and it attacks colliders tagged as the
 * camp opposite its parent controller. Dead destroys or deactivates the object and then spawns the
 * destroy effect.
 */
using UnityEngine;
using System;

public class BulletSkillUnit : SkillAttackCollider
{
	public enum PathCurve
	{
		LINE = 0, 
		PARABOLA,
	}
	
	public GameObject                   m_destroyFX;
	public Transform                    m_explosionPoint;
	public PathCurve                    m_pathType;
	[System.NonSerialized] public float m_bulletDamageAdd = 0f;
	[Range(0,360)] public float         m_movingDegree;
	
	private Vector2                     m_movingVector;
	private Vector2                     m_movingAcce;
	
	public bool                         m_removeAfterDead = true;

	//damage
	[System.NonSerialized] public float m_bulletDamageMultiple = 1f;
	//move
	public float                        m_movingSpeed = 25f;
	public float                        m_movingAcceleration = 60f;
	public float                        m_dropTime = 0.5f;
	public float                        m_dropHeight = 15f;
	public float                        m_dropPoint = 30f;

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();
		
		// A handler assigned before Start is kept; otherwise the bullet's own OnHit applies the
		// damage.
		if (m_onHit == null)
		{
			m_onHit = OnHit;
		}
		switch (m_pathType)
		{
			case PathCurve.LINE:
				m_movingVector = MathHelper.vector2OfDegree(m_movingDegree);
				break;
			case PathCurve.PARABOLA:
				m_movingAcce.x = 0.0f;
				// Sets up a hop that peaks at m_dropHeight and lands m_dropPoint ahead after
				// m_dropTime: with 30, 15 and 0.5 this gives a horizontal speed of 60, gravity of
				// -480 and an upward speed of 120, which peaks at 15 after 0.25 s and returns to
				// the start height at 0.5 s.
				m_movingVector.x = (m_dropPoint - m_movingAcce.x * m_dropTime * m_dropTime / 2) / m_dropTime;
				m_movingAcce.y = -(m_dropHeight * 2) / ((m_dropTime / 2) * (m_dropTime / 2));
				m_movingVector.y = -m_movingAcce.y * (m_dropTime / 2); 			
				break;
		}

		transform.localRotation = Quaternion.Euler(0f, 0f, MathHelper.degreeOfVector2(m_movingVector));
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();

		switch (m_pathType)
		{
			case PathCurve.LINE:
				LinePathUpdate();
				break;
			case PathCurve.PARABOLA:
				ParabolaPathUpdate();
				break;
		}
	}

	private void LinePathUpdate()
	{
		// Speed grows by m_movingAcceleration per second before each move; with BulletSkill's
		// settings of 100 and 0 the speed stays constant.
		m_movingSpeed += m_movingAcceleration * Time.deltaTime;
		transform.position = new Vector3(transform.position.x + m_movingVector.x * m_movingSpeed * Time.deltaTime, transform.position.y + m_movingVector.y * m_movingSpeed * Time.deltaTime, transform.position.z);
	}
	
	private void ParabolaPathUpdate()
	{
		m_movingVector += m_movingAcce * Time.deltaTime;
		transform.position = new Vector3(transform.position.x + m_movingVector.x * Time.deltaTime, transform.position.y + m_movingVector.y * Time.deltaTime, transform.position.z);
		
		// Turns the sprite every frame to follow the curving velocity.
		transform.localRotation = Quaternion.Euler(0f, 0f, MathHelper.degreeOfVector2(m_movingVector));
	}

    private void OnHit(GameObject target)
    {
        BattleUnitController bot = target.GetComponent<BattleUnitController>();
        if (bot != null)
        {
            BaseSkill.hitFunction(m_parentController, bot, m_bulletDamageMultiple, m_bulletDamageAdd, AtkAttri.NORMAL);
        }
    }

    protected void bulletDead()
    {
        if (m_destroyFX != null)
		{	
			FXHandler.Instance.CreateFX(m_destroyFX, m_explosionPoint.transform.position, Quaternion.Euler(0f, 0f, 0f));
		}
    }

    public override void Dead()
	{
		// Bullets that are not removed stay in the scene inactive, so their owner can still track
		// them.
		if (m_removeAfterDead)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}

		//create destroyFX
		bulletDead();
	}
	
	public override void OnTriggerEnter2D(Collider2D col)
	{
		// A Ground-tagged contact kills the bullet before the camp check runs.
		if (m_destroyOnGround && col.tag == "Ground")
		{
			Dead();
		}

		if (m_parentController != null)
		{
			// Player bullets attack only Enemy-tagged colliders and enemy bullets only
			// Player-tagged ones; without a parent controller nothing is attacked.
			switch (m_parentController.BattleUnitCamp)
			{
				case BattleUnitController.UnitCamp.PLAYER:
					if (col.tag == "Enemy")
					{
						OnAtk(col);
					}
					break;
				case BattleUnitController.UnitCamp.ENEMY:
					if (col.tag == "Player")
					{
						OnAtk(col);
					}
					break;
			}
		}
	}


	//public
	public void LinePathInitialize(float degree, float speed = 100f, float acce = 0f)
	{
		m_pathType = PathCurve.LINE;
		m_movingDegree = degree;
		m_movingSpeed = speed;
		m_movingAcceleration = acce;
	}

	public void ParabolaPathInitialize(float dropPoint = 30f, float dropHeight = 15f, float dropTime = 0.5f)
	{
		m_pathType = PathCurve.PARABOLA;
		m_dropPoint = dropPoint;
		m_dropHeight = dropHeight;
		m_dropTime = dropTime;
	}
}
