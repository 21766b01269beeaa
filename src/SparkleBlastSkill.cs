/*
 * Runs a one-shot or looping magic blast beside its caster. It shows a smoke burst, then a
 * sparkle, then a row of explosions in front of the caster that damage opposing units inside a
 * radius, while a ground-break animation plays. Start positions and faces the effect through
 * initialize and then calls startSkill. Update waits until the smoke, the sparkle and every
 * spawned explosion have stopped, sets m_isFinished, and on the next frame either restarts the
 * skill or destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SparkleBlastSkill : BaseSkill
{
	
	[SerializeField]
	private ParticleSystem m_smoke;
	[SerializeField]
	private ParticleSystem m_sparkle;
	[SerializeField]
	private GameObject m_explosionPrefab;
	
	[SerializeField]
	private float m_sparckleTimeOffset = 0.3f;
	[SerializeField]
	private float m_explosionTimeOffset = 0.1f;
	[SerializeField]
	private Vector2 m_effectBound = new Vector2(10, 6);
	[SerializeField]
	private Vector2 m_effectBoundOffset = new Vector2(5, 4);
	[SerializeField]
	private int m_landFrameOffset = 5;
	[SerializeField]
	private int m_hitCount = 4;
	[SerializeField]
	private float m_hitRadius = 2.5f;
	[SerializeField]
	private bool m_loop;
	private SkeletonAnimator m_landbreakEffect;
	private List<ParticleSystem> m_explosionList = new List<ParticleSystem>();
	
	void Awake()
	{
		// The shared ground-break prefab is copied once, parented to this skill at double scale
		// and kept hidden until startSkill shows it.
		GameObject landbreak = SkillCommonPrefabHandler.Instance.m_landBreakPrefab;
		if(landbreak!=null)
		{
			var inst = Instantiate(landbreak);
			inst.transform.SetParent(this.transform);
			inst.transform.localScale = 
				new Vector3(2, 2, 2);
			inst.gameObject.SetActive(false);
			m_landbreakEffect = inst.GetComponent<SkeletonAnimator>();
			
		}
	}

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
			if(m_smoke.isStopped&&m_sparkle.isStopped)
			{
				bool finish = true;
				// An empty list counts as finished, so the skill can end as soon as smoke and
				// sparkle have stopped.
				foreach(ParticleSystem explody in m_explosionList)
				{
					if(!explody.isStopped)
					{
						finish = false;
						break;
					}
				}
				if(finish)
				{
					m_isFinished = true;
					if(m_loop)
					{
						// With looping on, explosions are destroyed here so each new cycle starts
						// with an empty list; otherwise they go when this object is destroyed.
						foreach(ParticleSystem explody in m_explosionList)
						{
							Destroy(explody.gameObject);
						}
						m_explosionList.Clear();
					}
					
				}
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
	
	IEnumerator sparkle()
	{
		m_smoke.gameObject.SetActive(true);
		m_smoke.Play();
		yield return new WaitForSeconds(m_sparckleTimeOffset);
		m_sparkle.gameObject.SetActive(true);
		m_sparkle.Play();
		yield return new WaitForSeconds(m_explosionTimeOffset);
		// Smoke, sparkle and explosions are timed by the two offsets; without a caster the
		// explosions and hits are skipped.
		if(m_parentController!=null)
		{
			// Any camp other than PLAYER or ENEMY keeps the default target layer "Enemy".
			string opponentLayer = "Enemy";
			switch(m_parentController.BattleUnitCamp)
			{
			case BattleUnitController.UnitCamp.PLAYER:
				opponentLayer = "Enemy";
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				opponentLayer = "Player";
				break;
			}
			Collider2D[] targets = null;
			Vector2 currentPoint = new Vector2(transform.position.x, transform.position.y);
			for(int i=0; i<m_hitCount; i++)
			{
				// The strip from the offset out to the bound is split into m_hitCount slices, one
				// explosion per slice. With the defaults, BoundX = (10 - 5) / 4 = 1.25, so
				// explosion 2 lands between 7.5 and 8.75 units ahead and 4 to 6 units up.
				float BoundX = (m_effectBound.x - m_effectBoundOffset.x)/ m_hitCount;
				float randomX = (m_effectBoundOffset.x + UnityEngine.Random.Range(0, BoundX) + BoundX * i)
					* (!m_facingRight?-1:1);
				float randomY = UnityEngine.Random.Range(m_effectBoundOffset.y, m_effectBound.y);
				Vector2 explosionPoint = new Vector2(currentPoint.x + randomX, currentPoint.y + randomY);
				var explosion = GameObject.Instantiate(m_explosionPrefab) as GameObject;
				explosion.transform.SetParent(this.transform);
				explosion.transform.position = new Vector3(explosionPoint.x, explosionPoint.y, 0);
				
				m_explosionList.Add(explosion.GetComponent<ParticleSystem>());
				
				// Each explosion runs its own overlap test, so a unit inside several circles takes
				// several hits.
				targets = Physics2D.OverlapCircleAll(explosionPoint, m_hitRadius,1 << LayerMask.NameToLayer(opponentLayer));
				if (targets != null)
				{
					foreach (Collider2D collider in targets) {
							BattleUnitController target = collider.gameObject.GetComponent<BattleUnitController> ();
							if (target != null) {
								BaseSkill.hitFunction (m_parentController, target, m_skillDamageMultiple,m_skillDamageAdd, AtkAttri.MAGIC);
						}
					}
				}
				// Explosions and their hits are spaced 0.15 seconds apart.
				yield return new WaitForSeconds(0.15f);
			}
			
		}
	}
	
	IEnumerator delaySpineAnim(SkeletonAnimator anim, int count)
	{
		// The animator stays off for count frames, delaying the ground-break animation behind the
		// blast.
		anim.enabled = false;
		for(int i=0; i<count;i++)
		{
			yield return null;
		}			
		anim.enabled = true;
	}
	
	void startSkill()
	{
		StartCoroutine(sparkle());
		m_landbreakEffect.gameObject.SetActive(true);
		
		StartCoroutine(delaySpineAnim(m_landbreakEffect, m_landFrameOffset));
		
		m_isFinished = false;
	}
	
	public override void initialize()
	{
		if(m_facingRight)
		{transform.rotation = Quaternion.Euler(0, 0, 0);}
		else
		{transform.rotation = Quaternion.Euler(0, 180, 0);}
		
		if(m_parentController!=null)
		{
			Vector3 parentPos = m_parentController.transform.position;
			
			// Moves the effect one caster Width in front of the caster, to the left when facing
			// left.
			transform.position = parentPos + new Vector3(m_parentController.Width ,0,0) *(!m_facingRight?-1:1);
		}
		m_smoke.gameObject.SetActive(false);
		// Non-looping particles are needed so isStopped can become true and Update can finish.
		m_smoke.loop = false;
		m_sparkle.gameObject.SetActive(false);
		m_sparkle.loop = false;
	}

}
