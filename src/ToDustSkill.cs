/*
 * Drives a ground skill at its target: a dust animation, delayed ground-break animations, a row of
 * particle bursts and a collider that deals hits. initialize places the skill on the target,
 * builds the particle row once and connects the attack collider to OnHit; startSkill plays
 * everything. Update waits until no particle system is alive, raises m_skillFinish, and then
 * restarts the skill or destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToDustSkill : BaseSkill
{
	
	public bool m_loop;
	
	public float m_particleDistance = 5;
	[SerializeField]
	private SkeletonAnimator m_dustAnim;
	[SerializeField]
	private SkeletonAnimator[] m_landbreakAnim;
	[SerializeField]
	private GameObject m_particlePrefab;
	[SerializeField]
	private BoxCollider2D m_boxCollider;
	[SerializeField]
	private SkillAttackCollider m_atkCollider;
	
	private Vector3 m_startPos = Vector3.zero;
	
	private List<ParticleSystem> m_particles = new List<ParticleSystem>();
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
			foreach(ParticleSystem part in m_particles)
			{
				if(part.IsAlive())
				{
					finish = false;
					break;
				}
			}
			if(finish)
			{
				if(m_skillFinish != null)
				{m_skillFinish.Invoke();}
				
				m_isFinished = true;
			}
		}
		else
		{
			if(m_loop)
			{
				// A loop restarts the particle systems built in initialize; none are created
				// again.
				m_isFinished = false;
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
		BattleUnitController unit = target.GetComponent<BattleUnitController>();
		if(unit!=null)
		{
			BaseSkill.hitFunction(m_parentController, unit, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.NORMAL);
		}
	}
	
	IEnumerator delaySpineAnim(SkeletonAnimator anim, int count)
	{
		anim.enabled = false;
		for(int i=0; i<count;i++)
		{
			yield return null;
		}			
		anim.enabled = true;
	}
	
	/// <summary>
	/// Ground-break animations appear only after frameCount frames, and each then stays paused for
	/// two more frames.
	/// </summary>
	IEnumerator delayPlayLandbreak(int frameCount)
	{
		for(int i=0; i<frameCount;i++)
		{
			yield return null;
		}			
		foreach(SkeletonAnimator anim in m_landbreakAnim)
		{
			anim.gameObject.SetActive(true);
			StartCoroutine(delaySpineAnim(anim, 2));
		}
	}
	
	public override void initialize()
	{
		// Takes the position of the first target object, else the first target position; with
		// neither, it uses the zero vector.
		if(m_skillTarget != null)
		{
			if(m_skillTarget.ObjectList.Count > 0)
			{m_startPos = m_skillTarget.ObjectList[0].transform.position;}
			else if(m_skillTarget.PosList.Count > 0)
			{m_startPos = m_skillTarget.PosList[0];}
		}
		
		transform.position = m_startPos;
		// Particles sit two units above the skill's own position.
		m_startPos += new Vector3(0, 2, 0);
		float boxSizeX = m_boxCollider.size.x;
		// One particle at the centre plus a pair at each further step covers half the box width on
		// each side. For a width of 20 and a distance of 5: 20 / 2 / 5 + 1 = 3 steps, giving
		// particles at 0, ±5 and ±10, five systems in all.
		int particleCount = (int)(boxSizeX /  2 /m_particleDistance) +1;
		m_particles.Clear();
		for(int i=0; i<particleCount; i++)
		{
			if(i==0)
			{
				var particle = Instantiate(m_particlePrefab);
				particle.transform.SetParent(this.transform);
				particle.transform.position = m_startPos;
				var part = particle.GetComponent<ParticleSystem>();
				m_particles.Add(part);
			}
			else
			{
				var particle = Instantiate(m_particlePrefab);
				particle.transform.SetParent(this.transform);
				particle.transform.position = 
					new Vector3(m_startPos.x+m_particleDistance * i, m_startPos.y, m_startPos.z);
				m_particles.Add(particle.GetComponent<ParticleSystem>());
				
				particle = Instantiate(m_particlePrefab);
				particle.transform.SetParent(this.transform);
				particle.transform.position = 
					new Vector3(m_startPos.x-m_particleDistance * i, m_startPos.y, m_startPos.z);
				m_particles.Add(particle.GetComponent<ParticleSystem>());
			}
		}
		
		m_atkCollider.setParent(m_parentController);
		m_atkCollider.m_onHit = this.OnHit;
	}
	
	public void startSkill()
	{
		m_isFinished = false;
		m_dustAnim.gameObject.SetActive(true);
		StartCoroutine(delaySpineAnim(m_dustAnim, 2));
		StartCoroutine(delayPlayLandbreak(5));
		
		foreach(ParticleSystem part in m_particles)
		{
			// Each system releases its whole maxParticles count in one burst rather than playing
			// over time.
			part.Emit(part.maxParticles);
		}
		
	}

	
}
