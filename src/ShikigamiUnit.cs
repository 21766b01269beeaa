/*
 * A summoned unit hops along x toward the nearest opponent and explodes when Dead runs. Start
 * records its spawn point and random hop timing. Each Update moves it by m_moveSpeed, sets its
 * height from a sine wave over the spawn height, and re-aims it. Aiming goes through facingRight,
 * which sets both the sign of m_moveSpeed and the x scale, so turning around reverses its travel.
 * Dead damages every collider on the opponent layer within m_explosionRadius, spawns the shared
 * explosion effect and destroys the unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShikigamiUnit : SkillAttackCollider  
{
	/// <summary>
	/// Set by the summoning skill right after spawning, not from the inspector.
	/// </summary>
	[NonSerialized] public float m_damageMultiple = 1;
	[NonSerialized] public float m_damageAdd;
	private bool m_facingRight = false;
	public float m_explosionRadius = 5;
	public float m_moveSpeed = 8;

	private float m_timeConter;
	private Vector3 m_origPos;
	/// <summary>
	/// Phase shift between 0 and π/2, so units spawned together start at different points of their
	/// hop.
	/// </summary>
	private float m_randomOffset;
	/// <summary>
	/// Hop period in seconds, between 0.5 and 1.5.
	/// </summary>
	private float m_randomOffset2;

	override public void Start () 
	{
		m_timeConter = 0;
		m_origPos = this.transform.position;
		m_randomOffset = UnityEngine.Random.Range (0, Mathf.PI / 2);
		m_randomOffset2 = UnityEngine.Random.Range (0.5f, 1.5f);
		checkOpponent ();
	}

	override public void Update () 
	{
		base.Update ();
		// Height is the spawn height plus (sin + 1) / 2, so the unit bobs between 0 and 1 unit
		// above it; with a 1 s period and zero phase, it peaks at 0.25 s.
		m_timeConter += Time.deltaTime;
		//跳動的動畫參數
		this.transform.position = new Vector3 (this.transform.position.x + m_moveSpeed * Time.deltaTime,
			m_origPos.y + (Mathf.Sin ((m_timeConter / m_randomOffset2) * (2 * Mathf.PI) + m_randomOffset) + 1) / 2,
			this.transform.position.z);

		// The unit re-aims after every move, so it turns as soon as an opponent passes it.
		checkOpponent ();
	}

	private void checkOpponent()
	{
		if (m_parentController != null) {
			List<BattleUnitController> opponentsList = null;
			switch (m_parentController.BattleUnitCamp) {
			case BattleUnitController.UnitCamp.PLAYER:
				opponentsList = BattleContorller.Instance.BattleEnemyList;
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				opponentsList = BattleContorller.Instance.BattleHeroList;
				break;
			}
			if (opponentsList != null) {
				BattleUnitController target = null;
				float dis = 0;

				float selfX = this.transform.position.x;
				float selfY = this.transform.position.y;
				// Picks the nearest opponent by straight 2D distance over the whole list, visible
				// or not; on a tie, the earlier unit is kept.
				foreach (BattleUnitController unit in opponentsList) {
					if (target == null) {
						target = unit;
						dis = Vector2.Distance (new Vector2(selfX, selfY), new Vector2(unit.transform.position.x, unit.transform.position.y));
					} else {
						float tempDis = Vector2.Distance (new Vector2(selfX, selfY), new Vector2(unit.transform.position.x, unit.transform.position.y));
						if (Mathf.Abs(tempDis) < Mathf.Abs(dis)) {
							target = unit;
							dis = tempDis;
						}
					}
				}
				if (target != null) {
					// An opponent at exactly the same x counts as being to the left.
					facingRight (target.transform.position.x - this.transform.position.x > 0 ? true : false);	
				}
			}
		}
	}

	override public void Dead()
	{
		if (m_parentController != null) 
		{
			string opponentLayer = "Enemy";
			switch (m_parentController.BattleUnitCamp) {
			case BattleUnitController.UnitCamp.PLAYER:
				opponentLayer = "Enemy";
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				opponentLayer = "Player";
				break;
			}
			Vector2 currentPoint = new Vector2 (this.transform.position.x, transform.position.y);
			Collider2D[] targets = null;
			// The mask holds only the single named opponent layer.
			targets = Physics2D.OverlapCircleAll (currentPoint, m_explosionRadius, 1 << LayerMask.NameToLayer (opponentLayer));
			if (targets != null) {
				foreach (Collider2D collider in targets) {
					BattleUnitController target = collider.gameObject.GetComponent<BattleUnitController> ();
					if (target != null) {
						BaseSkill.hitFunction (m_parentController, target, m_damageMultiple, m_damageAdd, AtkAttri.MAGIC);
					}
				}
			}
		}
		if (SkillCommonPrefabHandler.Instance.m_explosionPrefab != null) {
			GameObject fx = GameObject.Instantiate (SkillCommonPrefabHandler.Instance.m_explosionPrefab);
			// The explosion effect appears 1.5 units ahead in the facing direction and 2 units up.
			fx.transform.position = new Vector3 (this.transform.position.x + 1.5f * (m_facingRight ? 1 : -1),
				this.transform.position.y + 2.0f, this.transform.position.z);
		}
		GameObject.Destroy (this.gameObject);
	}

	public void facingRight(bool right)
	{
		m_facingRight = right;
		if (m_facingRight) {
			m_moveSpeed = Mathf.Abs (m_moveSpeed);
			// Facing right uses a negative x scale and facing left a positive one; the scale's
			// magnitude is kept.
			this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x) * -1, 
				this.transform.localScale.y,
				this.transform.localScale.z);
		} else {
			m_moveSpeed = Mathf.Abs (m_moveSpeed) * -1;
			this.transform.localScale = new Vector3(Mathf.Abs(this.transform.localScale.x), 
				this.transform.localScale.y,
				this.transform.localScale.z);
		}
	}
}
