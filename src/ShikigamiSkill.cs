/*
 * Summons a row of shikigami. initialize spawns m_shikiCount hidden preparation objects ahead of
 * the caster, and startShikigami enables them one by one, farthest first. When its grow animation
 * ends, each preparation calls readyFunction, which spawns a ShikigamiUnit carrying the skill's
 * damage values and a smoke puff parented to this object. Update destroys the skill once no
 * preparation is active and no smoke is still playing; the spawned units are not parented to it,
 * so they outlive it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShikigamiSkill : BaseSkill 
{
	[SerializeField] private GameObject m_shikigamiUnitPrefab;
	[SerializeField] private GameObject m_shikigamiPreparePrefab;
	[SerializeField] private GameObject m_shikigamiSmokePrefab;

	[SerializeField] private int m_shikiCount = 5;
	[SerializeField] private float m_timeOffset = 0.1f;

	private List<Shikigami_prepare> m_shikiList = new List<Shikigami_prepare> ();
	private List<ParticleSystem> m_shijiSmokeList = new List<ParticleSystem>();

	private void Awake() 
	{
		m_skillType = BaseSkill.SkillType.INSTANCE;
	}

	private void Start() 
	{
		initialize ();
		startSkill ();
	}

	private void Update () 
	{
		if (!m_isFinished) {
			// Finishing needs both checks to pass; with a positive count, the coroutine enables
			// the first preparation inside Start, so the first Update finds it active.
			bool isAlive = true;
			foreach (Shikigami_prepare prepare in m_shikiList) {
				if (prepare.gameObject.activeSelf) {
					isAlive = false;
					break;
				}
			}
			if (isAlive) {
				foreach (ParticleSystem smoke in m_shijiSmokeList) {
					if (smoke.isPlaying) {
						isAlive = false;
						break;
					}
				}
				if (isAlive) {
					m_isFinished = true;
				}
			}
		} else {
			GameObject.Destroy (this.gameObject);
		}
	}

	private void readyFunction(Transform trans)
	{
		Vector3 origPos = trans.position;
		// The unit spawns at the preparation's position, raised by a random 0 to 1 unit.
		Vector3 pos = new Vector3 (origPos.x, trans.position.y + UnityEngine.Random.Range (0, 1.0f), trans.position.z);

		GameObject obj = FXHandler.Instance.CreateSkill (m_shikigamiUnitPrefab);
		obj.transform.position = pos;
		ShikigamiUnit shikiUnit = obj.GetComponent<ShikigamiUnit> ();
		shikiUnit.m_damageMultiple = m_skillDamageMultiple;
		shikiUnit.m_damageAdd = m_skillDamageAdd;
		shikiUnit.setParent (m_parentController);
		shikiUnit.facingRight (m_facingRight);

		GameObject smoke = FXHandler.Instance.CreateSkill (m_shikigamiSmokePrefab);
		// Parenting ties the smoke's lifetime to the skill; it sits 1.5 units above the unit.
		smoke.transform.SetParent (this.transform);
		smoke.transform.position = pos + new Vector3 (0, 1.5f, 0);
		ParticleSystem ps = smoke.GetComponent<ParticleSystem> ();
		ps.loop = false;
		ps.Play ();
		m_shijiSmokeList.Add (ps);
	}

	private IEnumerator startShikigami()
	{
		// Counting down enables the farthest preparation first: with five facing right, the
		// offsets are 11, 9, 7, 5 and then 3 units, m_timeOffset seconds apart.
		for (int i = m_shikiCount - 1; i > -1; i--) {
			m_shikiList [i].gameObject.SetActive (true);
			yield return new WaitForSeconds (m_timeOffset);
		}
	}

	private void startSkill()
	{
		StartCoroutine (startShikigami ());
		m_isFinished = false;
	}

	public override void initialize()
	{
		if (!m_facingRight) {
			this.transform.localScale = new Vector3 (-1, 1, 1);
		}
		if (m_parentController != null) {
			this.transform.position = new Vector3 (m_parentController.transform.position.x,
				m_parentController.transform.position.y,
				m_parentController.transform.position.z);
		}
		for (int i = 0; i < m_shikiCount; i++) {
			GameObject obj = Instantiate (m_shikigamiPreparePrefab);
			obj.transform.SetParent (this.transform);
			// Preparation i sits 3 + 2i units ahead along x, at world height and depth 0.
			obj.transform.position = new Vector3 (this.transform.position.x + (3 + 2 * i) * (m_facingRight ? 1 : -1),
				                    0, 0);
			obj.SetActive (false);
			Shikigami_prepare prepare = obj.GetComponent<Shikigami_prepare> ();
			// The callback is set before startShikigami ever enables the object, so it is in place
			// when growth completes.
			prepare.m_ready = readyFunction;
			m_shikiList.Add (prepare);
		}
	}
}
