/*
 * Spawns a FieldSkillEffect at a target position and deals repeated damage while it plays.
 * m_hitSetting gives the hit window start and end in seconds (x, y) and the number of hits (z),
 * and startField spaces those hits evenly over the window. Update counts elapsed time, steps
 * BEFORE_START to START to END, and calls hit once per due hit. When the effect reports IsFinish,
 * m_skillFinish fires and the field restarts or destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldSkill : BaseSkill {
	public enum FieldHitType {
		ALL,
		DISTANCE
	}

	public enum HitState {
		BEFORE_START,
		START,
		END
	}

	public GameObject m_effectPrefab;
	public FieldHitType m_hitType;
	//hitSetting, x = hitstart, y = hitend, z = hitCount
	public Vector3 m_hitSetting = Vector3.zero;
	public bool m_loop;

	protected FieldSkillEffect m_effect;
	/// <summary>
	/// Starting at END means no hits happen unless startField finds a window with end after start
	/// and a parent unit.
	/// </summary>
	protected HitState m_hitState = HitState.END;
	protected float m_timeCounetr =0f;
	protected float m_hitRatio = 0f;
	protected int m_hitCount = 0;

	// Use this for initialization
	void Awake () {
		m_skillType = SkillType.FIELD;
	}

	void Start() {
		initialize();
		startField();
	}

	// Update is called once per frame
	void Update () {
		if(m_effect.IsFinish) {
			m_isFinished = true;
			if(m_skillFinish != null) {
				m_skillFinish();
			}
			if(m_loop) {
				startField();
				m_isFinished = false;
			}
			else {
				Destroy(this.gameObject);
			}
		}
		else {
			m_timeCounetr += Time.deltaTime;
			switch(m_hitState) {
				case HitState.BEFORE_START:
					if(m_timeCounetr >= m_hitSetting.x) {
						m_hitState = HitState.START;
						m_hitCount = 0;
					}
					break;
				case HitState.START:
					if(m_timeCounetr >= m_hitSetting.y) {
						m_hitState = HitState.END;
					}
					break;
			}
			

			if(m_hitState == HitState.START) {
				float hitTime = (m_timeCounetr - m_hitSetting.x);
				// Hits due so far, counting one at the window start. Example: x 1, y 3, z 4 gives
				// m_hitRatio 0.5, so at 2.2 seconds hitTime is 1.2 and 3 hits are due. The loop
				// deals whatever the count lacks, never beyond z.
				int realHited = (int) (hitTime / m_hitRatio) + 1;
				while(realHited - m_hitCount > 0 && m_hitCount < (int)m_hitSetting.z) {
					hit();
					m_hitCount++;
				}
			}
		}
	}

	
	private bool checkDistanceHit(BattleUnitController target) {
		float dis; 
		Vector3 position = target.transform.position;
        dis = position.x - this.transform.position.x;

		
            
        // Distance is measured along the facing, so only targets in front and within
        // m_effect.m_distance count. Facing left, a field at x 10 and a target at x 4 give a
        // distance of 6.
        if(!m_facingRight) {
            dis *= -1;
        }

		if(dis >= 0f && dis <= m_effect.m_distance) {
			return true;
		}
		else {
			return false;
		}

	}

	private void hit() {
		List<BattleUnitController> hitedList = null;
		// Targets come from the opposing camp's list; any other camp leaves the list null and hits
		// nothing.
		switch(m_parentController.BattleUnitCamp) {
			case BattleUnitController.UnitCamp.PLAYER:
				hitedList = BattleContorller.Instance.BattleEnemyList;
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				hitedList = BattleContorller.Instance.BattleHeroList;
				break;
		}
	
		if(hitedList != null) {
			foreach(BattleUnitController unit in hitedList) {
				switch(m_hitType) {
					case FieldHitType.ALL:
						BaseSkill.hitFunction(m_parentController, unit, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
						break;
					case FieldHitType.DISTANCE:
						if(checkDistanceHit(unit)) {
							BaseSkill.hitFunction(m_parentController, unit, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
						}
						break;
				}
			}
		}
	}

	public override void initialize() {
		if(m_skillTarget == null) {
			transform.position = Vector3.zero;
		}
		else {
			if(m_skillTarget.PosList.Count > 0) {
				Vector3 effectPos = m_skillTarget.PosList[0];
				transform.position = effectPos;
			}
			else {
				transform.position = Vector3.zero;
			}
		}

		GameObject effectObj = (GameObject) Instantiate(m_effectPrefab);
		effectObj.transform.SetParent(this.transform);
		effectObj.transform.localPosition = new Vector3(0 , 0 , 0);
		m_effect = effectObj.GetComponent<FieldSkillEffect>();
		m_effect.FacingRight = m_facingRight;
		m_effect.initialize();
	}

	public void startField() {
		m_effect.startEffct();
		m_isFinished = false;
		if(m_hitSetting.y - m_hitSetting.x > 0f && m_parentController != null) {
			m_hitState = HitState.BEFORE_START;
			m_timeCounetr = 0f;
			m_hitCount = 0;
			m_hitRatio = (m_hitSetting.y - m_hitSetting.x) / m_hitSetting.z;
		}
	}
}
