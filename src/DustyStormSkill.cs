/*
 * Drives a storm that travels in a straight line along the caster's facing and knocks up each unit
 * its collider touches. startSkill shows a land-break effect and the shoot animation. When the
 * shoot animation's EndStateBehavior fires, shootEnd swaps to the storm animation and enables the
 * collider, and the storm's own end callback moves the state to RUN. Update then slides the object
 * from m_startPos by m_pathDistace over m_travelTime. END fires m_skillFinish and hides the storm
 * and collider before the next frame loops or destroys the skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DustyStormSkill : BaseSkill {
	enum StormState{
		NONE,
		START,
		RUN,
		END
	}
	[SerializeField]
	private GameObject m_landBreak;
	[SerializeField]
	private Animator m_shootAnim;
	[SerializeField]
	private SkeletonAnimator m_shootSpineAnim;
	[SerializeField]
	private Animator m_stormAnim;
	[SerializeField]
	private SkeletonAnimator m_stormSpineAnim;
	[SerializeField]
	private SkillAttackCollider m_atkCollider;
	public float m_distance = 50f;
	public float m_travelTime = 1f;
	public bool m_loop = false;

	private SkeletonAnimator m_landbreakEffect;
	private StormState m_state =  StormState.NONE;
	
	private Vector3 m_startPos = Vector3.zero;
	private float m_pathDistace = 0f;
	private float m_timeCounter = 0f;
	// Use this for initialization
	
	void Awake() {
		//protected field
		GameObject landbreak = SkillCommonPrefabHandler.Instance.m_landBreakPrefab;
		if(landbreak != null) {
			// The land-break effect is a hidden child, placed 5 units along local x at double
			// scale, which startSkill switches on. Its local offset is mirrored when the root's x
			// scale is flipped for a left-facing cast.
			GameObject landbreakEffect = (GameObject) Instantiate(landbreak);
			landbreakEffect.transform.SetParent(this.transform);
			landbreakEffect.transform.localScale = new Vector3(2, 2, 1);
			landbreakEffect.transform.localPosition = new Vector3(5, 0, 0);
			landbreakEffect.gameObject.SetActive(false);
			m_landbreakEffect = landbreakEffect.GetComponent<SkeletonAnimator>();
		}
		//base skill type instant 
		m_skillType = SkillType.INSTANCE;


	}
	void Start () {
		initialize();
		startSkill();
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_isFinished) {
			switch(m_state) {
				case StormState.NONE:
					break;
				case StormState.START:
					break;
				case StormState.RUN:
					//move
					m_timeCounter += Time.deltaTime;
					
					// Clamps on the frame the time runs out, so the storm stops exactly at the end
					// point. Example: distance 50 facing left gives -50, so with m_travelTime 1
					// the storm is 12.5 left of the start after 0.25 seconds.
					if(m_timeCounter >= m_travelTime) {
						m_timeCounter = m_travelTime;
						this.transform.position = new Vector3(m_startPos.x + m_pathDistace, m_startPos.y, m_startPos.z);
						m_state = StormState.END;
					}
					else {
						float currDis = Mathf.Lerp(0f, m_pathDistace, m_timeCounter/m_travelTime);
						this.transform.position = new Vector3(m_startPos.x + currDis, m_startPos.y, m_startPos.z);
					}

					break;
				case StormState.END:
					if(m_skillFinish != null) {
						m_skillFinish();
					}
					m_isFinished = true;
					m_state = StormState.NONE;
					m_stormAnim.gameObject.SetActive(false);
					m_atkCollider.gameObject.SetActive(false);
					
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

	private void damageAfterDrop(BattleUnitController target) {
		BaseSkill.hitFunction(m_parentController, target, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
	}

	//call back when stage collider hit things
	private void OnHit(GameObject target) {
		BattleUnitController unit = target.GetComponent<BattleUnitController>();
		if(unit != null) {
			// Damage is not dealt on contact. It is handed to the unit's m_knockDrop delegate, and
			// the unit is knocked up by (0, 25).
			unit.m_knockDrop = damageAfterDrop;
			unit.knocked(new Vector2(0, 25f));
			unit.interrupt();
		}
	}

	void stormStartEnd() {
		m_state = StormState.RUN;
	}

	void shootEnd() {
		m_shootAnim.gameObject.SetActive(false);
		m_atkCollider.gameObject.SetActive(true);
		m_stormAnim.gameObject.SetActive(true);
		m_stormAnim.GetBehaviour<EndStateBehavior>().m_onEnd = stormStartEnd;

		StartCoroutine(delaySpineAnim(m_stormSpineAnim, 2));
	}

	/// <summary>
	/// Keeps the Spine animator off for count frames after its object is turned on, with each yield
	/// return 0 waiting one frame.
	/// </summary>
	IEnumerator delaySpineAnim(SkeletonAnimator anim, int count) {
		anim.enabled = false;
		for(int i=0;i<count;++i) {
			yield return 0;
		}
		anim.enabled = true;
	}

	private void startSkill() {
		m_state = StormState.START;
		m_landbreakEffect.gameObject.SetActive(true);
		m_shootAnim.gameObject.SetActive(true);
		m_shootAnim.GetBehaviour<EndStateBehavior>().m_onEnd = shootEnd;
		
		StartCoroutine(delaySpineAnim(m_shootSpineAnim, 2));

        m_pathDistace = m_distance;
		// Facing left negates the travel distance and mirrors the object with a -1 x scale.
		if(!m_facingRight) {
			m_pathDistace *= -1;
            transform.localScale = new Vector3(-1, 1, 1);
		}
		this.transform.position = m_startPos;
		m_timeCounter = 0f;
		
		m_isFinished = false;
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

		m_atkCollider.setParent(m_parentController);
		m_atkCollider.m_onHit = OnHit;
	}
}
