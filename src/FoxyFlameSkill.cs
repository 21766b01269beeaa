/*
 * Launches a set of flame projectiles on ballistic arcs toward a landing area ahead of the target
 * and explodes each one where it dies. startSkill hides and resets the flames and gives each a
 * random flight time, landing distance and peak height. The start effect's EndStateBehavior calls
 * startShoot, which shows the flames and enters SHOOT. Update integrates each flame's velocity and
 * position every frame. Once every flame has gone inactive through FoxyFlameUnit.Dead, the skill
 * fires m_skillFinish and then loops or destroys itself, while OnFlameDead spawns a hit effect and
 * damages opposing units in a circle.
 */
using UnityEngine;

public class FoxyFlameSkill : BaseSkill {
	public enum FoxyFlameState{
		NONE,
		START,
		SHOOT,
		END
	}

	[SerializeField]
	private Animator m_stratEffect;
	[SerializeField]
	private FoxyFlameUnit[] m_flames;
	[SerializeField]
	private Transform[] m_flameStartPos;
	[SerializeField]
	private GameObject m_hitFxPrefab;
	public Vector2 m_flameDropTimeRange = Vector2.one;
	public Vector2 m_flameDropRange = new Vector2(15, 20);
	public Vector2 m_flameMaxHieghtRange = new Vector2(6, 9);
	public float m_explosionRadius = 3f;
	public bool m_loop = false;

	private FoxyFlameState m_state = FoxyFlameState.NONE;

	private Vector3 m_startPos = Vector3.zero;
	private Vector3[] m_flamesOrigPos;
	private Vector2[] m_flamesVector;
	private Vector2[] m_flamesAcce;
	private float m_timeCounter = 0f;
	// Use this for initialization
	void Start () {
		initialize();
		startSkill();
		
		// Besides the flames, the skill heals the hero in BattleHeroList with the lowest Unit.HP,
		// keeping the earlier one on ties, using five times the damage multiplier.
		if(m_parentController != null) {
			BattleUnitController targetOne = null;
			foreach(BattleUnitController unit in BattleContorller.Instance.BattleHeroList) {
				if(targetOne == null) {
					targetOne = unit;
				}
				else {
					if(targetOne.Unit.HP > unit.Unit.HP) {
						targetOne = unit;
					}
				}
			}
			healFunction(m_parentController, targetOne, m_skillDamageMultiple * 5, m_skillDamageAdd);
		}
	}

	
	// Update is called once per frame
	void Update () {
		if(!m_isFinished) {
			switch(m_state) {
				case FoxyFlameState.NONE:
					break;
				case FoxyFlameState.START:
					break;
				case FoxyFlameState.SHOOT:
                    m_timeCounter += Time.deltaTime;
                    bool isAllFlameNotActive = true;
                    for (int i = 0; i < m_flames.Length; ++i ) {
                        // Velocity is advanced before position, so each step moves the flame with
                        // the already updated velocity.
                        m_flamesVector[i] = m_flamesVector[i] + m_flamesAcce[i] * Time.deltaTime;
                        m_flames[i].transform.position =
                            new Vector3(
                                        m_flames[i].transform.position.x + m_flamesVector[i].x * Time.deltaTime,
                                        m_flames[i].transform.position.y + m_flamesVector[i].y  * Time.deltaTime,
                                        m_flames[i].transform.position.z);

                        // m_destroyOnGround is set once vertical velocity is no longer upward,
                        // that is from the apex on.
                        if(m_flamesVector[i].y <= 0) {
                            m_flames[i].m_destroyOnGround = true;
                        }

                        if(m_flames[i].gameObject.activeSelf) {
                            isAllFlameNotActive = false;
                        }
                    }

                    if(isAllFlameNotActive) {
                        m_timeCounter = 0;
                        m_state = FoxyFlameState.END;
                    }

				    break;
				case FoxyFlameState.END:
					if(m_skillFinish != null) {
						m_skillFinish();
					}
					m_isFinished = true;
					m_state = FoxyFlameState.NONE;					
					break;
			}
		}
		else {
			if(m_loop) {
				//reset phase to skillstart;
				m_isFinished = false;
				startSkill();
			}
			else {
				Destroy(this.gameObject);
			}
		}
	}

	void OnFlameDead(FoxyFlameUnit self) {
		FXHandler.Instance.CreateFX(m_hitFxPrefab, self.transform.position, Quaternion.Euler(0, 0, 0));
        //damage option
        if (m_parentController != null) {
            string targetLayerName = "Enemy";
            switch (m_parentController.BattleUnitCamp) {
                case BattleUnitController.UnitCamp.PLAYER:
                    targetLayerName = "Enemy";
                    break;
                case BattleUnitController.UnitCamp.ENEMY:
                    targetLayerName = "Player";
                    break;
            }
            Vector2 centerPoint = new Vector2(self.transform.position.x, self.transform.position.y);

            Collider2D[] touchingObj = null;
            // Only colliders on the opposing camp's layer within m_explosionRadius of the flame
            // are hit. Player casters hit Enemy, Enemy casters hit Player, and any other camp
            // falls back to Enemy.
            touchingObj = Physics2D.OverlapCircleAll(centerPoint, m_explosionRadius, 1<<LayerMask.NameToLayer(targetLayerName));
            if(touchingObj != null) {
                foreach(Collider2D collision in touchingObj) {

                    BattleUnitController controller = collision.gameObject.GetComponent<BattleUnitController>();

                    if (controller != null) {
                        hitFunction(m_parentController, controller, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.MAGIC);
                    }
                }
            }
        }
	}

	void startShoot() {
		m_timeCounter = 0f;

		m_state = FoxyFlameState.SHOOT;
		for(int i=0;i<m_flames.Length; ++i) {
			m_flames[i].gameObject.SetActive(true);
		}

		m_stratEffect.gameObject.SetActive(false);
	}

	public override void initialize() {

		if(m_skillTarget != null) {
            if(m_skillTarget.ObjectList.Count > 0) {
                m_startPos = m_skillTarget.ObjectList[0].transform.position;
            }
			else if(m_skillTarget.PosList.Count > 0){
				m_startPos = m_skillTarget.PosList[0];
			}
		}

		transform.position = m_startPos;

		// Origins are read after the root is moved to m_startPos, so they are world positions for
		// this cast, and each restart returns the flames to them.
		m_flamesOrigPos = new Vector3[m_flames.Length];
		m_flamesVector = new Vector2[m_flames.Length];
		m_flamesAcce = new Vector2[m_flames.Length];
		for(int i=0;i<m_flames.Length; ++i) {
			m_flamesOrigPos[i] = m_flames[i].transform.position;
			m_flames[i].setParent(m_parentController);
		
			m_flames[i].m_onDead = OnFlameDead;
		}
	}

	public void startSkill() {
		m_stratEffect.gameObject.SetActive(true);
		
		m_stratEffect.GetBehaviour<EndStateBehavior>().m_onEnd = startShoot;
		
		for(int i=0;i<m_flames.Length;++i) {
			//reset flame position
			m_flames[i].gameObject.SetActive(false);
			m_flames[i].transform.position = m_flamesOrigPos[i];

			m_flames[i].reset();
			m_flames[i].IsAtkEnable = true;
			m_flames[i].m_destroyOnGround = false;

			m_flames[i].transform.localRotation = Quaternion.Euler(0, 0, 270f);
			//hori distnace = hori acce * t, vertical height = vertial acce * (t/2) * (t/2)
			//hori distance + origX = startX
			//count hori acce
			float time = Random.Range(m_flameDropTimeRange.x, m_flameDropTimeRange.y);
			float dis = 0f;
			if(!m_facingRight) {
				// dis is the horizontal offset from the flame's origin to its landing x, which is
				// m_startPos.x plus or minus a random drop distance.
				dis = m_startPos.x + -Random.Range(m_flameDropRange.x, m_flameDropRange.y) - m_flamesOrigPos[i].x;
			}
			else {
				dis = m_startPos.x + Random.Range(m_flameDropRange.x, m_flameDropRange.y) - m_flamesOrigPos[i].x;
			}
			float height = Random.Range(m_flameMaxHieghtRange.x, m_flameMaxHieghtRange.y);

			m_flamesAcce[i].x = 0f;
			//ax * t * t/ 2 + v * t = dis
			// v = (dis - ax * t * t/2) / t
			m_flamesVector[i].x = (dis - m_flamesAcce[i].x * time * time/2) / time;
			
			//ay * t/2 * t/2 = height
			m_flamesAcce[i].y = -(height * 2) / (time/2 * (time/2));
			// v = ay * (t/2)
			m_flamesVector[i].y = -(m_flamesAcce[i].y) * (time/2);
		}
		
		m_timeCounter = 0f;
		
		m_state = FoxyFlameState.START;
		m_isFinished = false;

        // Shooting starts once the start effect's animation ends, through the callback set above.
	}
}

public class FoxyFlameUnit : SkillAttackCollider {
    public delegate void OnDead(FoxyFlameUnit self);

    public OnDead m_onDead;
    
    /// <summary>
    /// Deactivating before the callback is what lets the SHOOT loop see that this flame is done.
    /// </summary>
    public override void Dead() {
        gameObject.SetActive(false);
        if(m_onDead != null) {
            m_onDead(this);
        }
    }
}
