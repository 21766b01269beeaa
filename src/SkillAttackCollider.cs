/*
 * A 2D trigger hitbox that chooses, from its owner's camp and its collide type, which tagged
 * colliders to hit. It keeps per-target timers to space out repeat hits, reports each hit through
 * m_onHit, and destroys itself on timeout, on touching ground or after a single hit. Without a
 * parent controller it never hits anything, and reset() restores its state for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

public class SkillAttackCollider : MonoBehaviour
{
	public enum CollideType
	{
		OPPONENT, 	 // 对敌人有伤害
		PARTNER, 	 // 对队友有伤害
		ALL 		 // 对所有人都有伤害
	};

	protected bool m_atkEnable = true;
	public CollideType m_collideType;
	[System.NonSerialized]
	public BattleUnitController m_parentController;

	public bool IsAtkEnable
	{
		get
		{
			return m_atkEnable;
		}
		set
		{
			m_atkEnable = value;
		}
	}

	/// <summary>
	/// When set, the first hit turns attacking off, and OnTriggerStay2D is ignored.
	/// </summary>
	public bool m_onceHit = true;

	public bool m_hitEnterOnly = true;				// 如果只允许攻击一次，那么用OnTriggerEnter还是OnTriggerStay
	public float m_keepHittingTimeInterval = 0.1f; // 如果能连续攻击，那么它攻击的间隔时间是多少

	public bool m_destroyOnTime;
	public bool m_destroyAfterOnceHit = true;
	public bool m_destroyOnGround = true;
	public float m_liveTime = 3f;

	public delegate void OnHitCallBack(GameObject target);
	public OnHitCallBack m_onHit;

	protected class HitCounterPair
	{
		public GameObject m_hitTarget;
		public float m_timeCounter;
		public int m_hitCount;
	}

	/// <summary>
	/// One entry per target. Update advances each entry's timer, and OnAtk uses it to space out
	/// repeat hits.
	/// </summary>
	protected List<HitCounterPair> m_hitList = new List<HitCounterPair>();
	protected int m_hitCount;

	protected float m_timeCounter;

	public virtual void Start()
	{

	}

	public virtual void Update()
	{
		foreach ( HitCounterPair pair in m_hitList )
		{
			pair.m_timeCounter += Time.deltaTime;
		}

		if ( m_destroyOnTime )
		{
			// Checked before the increment, so destruction happens on the first frame after the
			// counter reaches m_liveTime.
			if ( m_timeCounter >= m_liveTime )
			{
				Dead();
			}

			m_timeCounter += Time.deltaTime;
		}
	}

	protected void OnAtk(Collider2D target)
	{
		// In repeat mode, a known target is hit again only once its timer reaches the interval;
		// with an interval of 0.1 and a timer of 0.05 it returns with no hit. An unknown target is
		// added with its timer at 0 and hit immediately.
		if ( m_hitList.Count > 0 && !m_onceHit )
		{
			bool hasHit = false;
			foreach ( HitCounterPair pair in m_hitList )
			{
				if ( target.gameObject == pair.m_hitTarget )
				{
					if ( pair.m_timeCounter < m_keepHittingTimeInterval )
					{
						return;
					}
					pair.m_timeCounter = 0;
					pair.m_hitCount += 1;

					hasHit = true;
					break;
				}
			}

			if ( !hasHit )
			{
				HitCounterPair pair = new HitCounterPair();
				pair.m_hitTarget = target.gameObject;
				m_hitList.Add(pair);
			}
		}
		else 
		{
			HitCounterPair pair = new HitCounterPair();
			pair.m_hitTarget = target.gameObject;
			m_hitList.Add(pair);
		}
			
		m_hitCount ++;

		if(m_parentController != null && m_onHit != null)
			m_onHit(target.gameObject);

		if ( m_onceHit )
		{
			m_atkEnable = false;
			if ( m_destroyAfterOnceHit )
			{
				Dead();
			}
		}
	}

	public virtual void Dead()
	{
		GameObject.Destroy(gameObject);
	}

	public virtual void OnTriggerEnter2D(Collider2D col)
	{
		if(!m_atkEnable)
			return;

		// Destroy takes effect at the end of the frame, so the camp check below still runs for
		// this collider.
		if ( m_destroyOnGround && col.tag == "Ground" )
		{
			Dead();
		}

		// OPPONENT hits the other camp's tag and PARTNER hits the owner's own tag. ALL passes any
		// collider, including untagged or ground colliders.
		if(m_parentController != null)
		{
			switch (m_parentController.BattleUnitCamp)
			{
			case BattleUnitController.UnitCamp.PLAYER:
				switch (m_collideType)
				{
				case CollideType.OPPONENT:
					if(col.tag == "Enemy")
						OnAtk(col);
					break;
				case CollideType.PARTNER:
					if(col.tag == "Player")
						OnAtk(col);
					break;
				case CollideType.ALL:
					OnAtk(col);
					break;
				}
				break;

			case BattleUnitController.UnitCamp.ENEMY:
				switch (m_collideType)
				{
				case CollideType.OPPONENT:
					if(col.tag == "Player")
						OnAtk(col);
					break;
				case CollideType.PARTNER:
					if(col.tag == "Enemy")
						OnAtk(col);
					break;
				case CollideType.ALL:
					OnAtk(col);
					break;
				}
				break;
			}
		}
	}

	public virtual void OnTriggerStay2D(Collider2D col)
	{
		// Repeat hits on stay happen only when m_onceHit and m_hitEnterOnly are both false.
		if(!m_atkEnable || m_onceHit || m_hitEnterOnly)
			return;

		if(m_parentController != null)
		{
			switch (m_parentController.BattleUnitCamp)
			{
			case BattleUnitController.UnitCamp.PLAYER:
				switch (m_collideType)
				{
				case CollideType.OPPONENT:
					if(col.tag == "Enemy")
						OnAtk(col);
					break;
				case CollideType.PARTNER:
					if(col.tag == "Player")
						OnAtk(col);
					break;
				case CollideType.ALL:
					OnAtk(col);
					break;
				}
				break;

			case BattleUnitController.UnitCamp.ENEMY:
				switch (m_collideType)
				{
				case CollideType.OPPONENT:
					if(col.tag == "Player")
						OnAtk(col);
					break;
				case CollideType.PARTNER:
					if(col.tag == "Enemy")
						OnAtk(col);
					break;
				case CollideType.ALL:
					OnAtk(col);
					break;
				}
				break;
			}
		}
	}

	public void setParent (BattleUnitController controller)
	{
		if ( controller != null )
		{
			m_parentController = controller;
		}
		else 
		{
			m_parentController = null;
		}
	}

	/// <summary>
	/// Clears the hit history and timers so the same object can be reused for a fresh attack.
	/// </summary>
	public void reset()
	{
		m_atkEnable = true;
		m_hitCount = 0;
		m_timeCounter = 0f;
		m_hitList.Clear();
	}
}
