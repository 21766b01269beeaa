/*
 * Fires a storm arrow from the caster's first cast point and deals damage and knockback through
 * the arrow's hit callback. Start calls initialize to pick direction and position, then startSkill
 * spawns one arrow. Update treats the skill as finished once every arrow's object is inactive,
 * destroys them, and on the next frame either spawns a new arrow or destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class StormArrowSkill : BaseSkill
{
	
	[SerializeField]
	private GameObject m_stormArrowPrefab;
	
	[SerializeField]
	private float m_speed = 60;
	[SerializeField]
	private float m_acce = 120;
	[SerializeField]
	private Vector2 m_pushBack = new Vector2(20, 0);
	[SerializeField]
	private bool m_loop;
	private float m_angle = 0;
	
	private List<BulletSkillUnit> m_arrowList = new List<BulletSkillUnit>();
	
	
	// Use this for initialization
	void Start ()
	{
		initialize();
		startSkill();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!m_isFinished)
		{
			bool finish = true;
			foreach(BulletSkillUnit arrow in m_arrowList)
			{
				if(arrow.gameObject.activeSelf)
				{
					finish = false;
					break;
				}
			}
			
			if(finish)
			{
				m_isFinished = true;
				// Arrows are destroyed and the list cleared, so a looped cycle tracks only its own
				// arrow.
				foreach(BulletSkillUnit arrow in m_arrowList)
				{
					Destroy(arrow.gameObject);
				}
				m_arrowList.Clear();
			}
		}
		else
		{
			if(m_loop)
			{
				startSkill();
			}
			else
			{
				Destroy (this.gameObject);
			}
		}
			
	}
	
	void OnHit(GameObject target)
	{
		if(m_parentController!=null)
		{
			BattleUnitController unit = target.GetComponent<BattleUnitController>();
			BaseSkill.hitFunction(m_parentController, unit, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
			// The push runs against the target's own facing: with the default (20, 0), a target
			// facing right is pushed by -20 in x and one facing left by +20.
			unit.knocked(new Vector2(m_pushBack.x * (!unit.IsFacingRight ? 1 : -1), m_pushBack.y));
		}
	}
	
	void startSkill()
	{
		
		Vector3 arrowVec = this.transform.position;
		// The arrow is rotated 0 or 180 degrees about z to match the caster's facing.
		var arrow = GameObject.Instantiate(m_stormArrowPrefab, arrowVec, Quaternion.Euler(0,0,m_angle)) as GameObject;
		arrow.transform.SetParent(this.transform);
		var bullet = arrow.GetComponent<BulletSkillUnit>();
		bullet.m_bulletDamageMultiple = m_skillDamageMultiple;
		bullet.m_bulletDamageAdd = m_skillDamageAdd;
		bullet.LinePathInitialize(m_angle, m_speed, m_acce);
		bullet.setParent(m_parentController);
		bullet.m_onHit = this.OnHit;
		
		m_arrowList.Add(bullet);
		
		m_isFinished = false;
	}
	
	public override void initialize()
	{
		m_angle = !m_facingRight?180:0;
		
		if(m_parentController!=null)
		{
			Vector3 parentPos = m_parentController.transform.position;
			if(m_parentController.m_skillCastPointList != null && m_parentController.m_skillCastPointList.Count > 0)
			{
				// Uses the first cast point when the caster has any; otherwise the caster's
				// position.
				parentPos = m_parentController.m_skillCastPointList[0].position;
			}
			transform.position = parentPos;
		}
	}

}
