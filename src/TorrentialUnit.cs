/*
 * Plays a self-contained torrent effect: particle systems, two mirrored ground-break animations
 * and one delayed hit callback. Awake builds the ground-break pair and stops the particles;
 * startEffect plays them and, after m_hitOffset seconds, passes this transform to m_onHit. Once
 * every particle system has stopped, Update marks the unit finished and on the next frame
 * deactivates its GameObject instead of destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TorrentialUnit : MonoBehaviour
{
	public delegate void OnHit(Transform self);
	public OnHit m_onHit;
	
	[SerializeField]
	private ParticleSystem[] m_particles;
	[SerializeField]
	private float m_hitOffset = 0.2f;
	
	private bool m_isFinished;
	
	private List<SkeletonAnimator> m_landbreakList = new List<SkeletonAnimator>();
	// Use this for initialization
	void Awake ()
	{
		GameObject landbreak = SkillCommonPrefabHandler.Instance.m_landBreakPrefab;
		if(landbreak!=null)
		{
			// Copy 0 is flipped in x and placed 2.5 units right; copy 1 is 2.5 units left, so the
			// pair mirror each other.
			for(int i=0; i<2;i++)
			{
				var inst = Instantiate(landbreak);
				inst.transform.SetParent(this.transform);
				inst.transform.localScale = 
					new Vector3(1.5f * (i!=0?1:-1), 1.5f, 1.5f);
				inst.transform.localPosition = new Vector3(2.5f * (i!=0?-1:1), 0, 0);
				inst.gameObject.SetActive(false);
				m_landbreakList.Add(inst.GetComponent<SkeletonAnimator>());
			}
		}
		initialize();
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!m_isFinished)
		{
			bool finish = true;
			foreach(ParticleSystem part in m_particles)
			{
				if(!part.isStopped)
				{
					finish = false;
					break;
				}
			}
			// If startEffect has not run yet, the stopped particles count as finished and the
			// object deactivates on the next frame.
			if(finish)
			{
				m_isFinished = true;
			}
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}
	
	IEnumerator delaySpineAnim(List<SkeletonAnimator> animList, int count)
	{
		// Each animation is shown but paused for count frames, then all resume together.
		foreach(SkeletonAnimator anim in animList)
		{
			anim.gameObject.SetActive(true);
			anim.enabled = false;
		}			
		for(int i=0; i<count;i++)
		{
			yield return null;
		}			
		foreach(SkeletonAnimator anim in animList)
		{
			anim.enabled = true;
		}			
	}
	IEnumerator hitDelay()
	{
		yield return new WaitForSeconds(m_hitOffset);
		// The callback runs once per startEffect; with no listener the hit is skipped.
		if(m_onHit!=null)
		{m_onHit(this.transform);}
	}
	
	void initialize()
	{
		foreach(ParticleSystem part in m_particles)
		{
			part.loop = false;
			part.Stop();
		}
	}
	
	public void startEffect()
	{
		foreach(ParticleSystem part in m_particles)
		{
			part.Play();
		}
		StartCoroutine(delaySpineAnim(this.m_landbreakList, 2));
		StartCoroutine(hitDelay());
		
		m_isFinished = false;
	}
	
	public void setLayerName(string layerName)
	{
		foreach(ParticleSystem part in m_particles)
		{
			// Sets the sorting layer on particle and ground-break renderers; call it after Awake,
			// which creates the ground-break copies.
			part.GetComponent<ParticleSystemRenderer>().sortingLayerName = layerName;
		}
		
		foreach(SkeletonAnimator skel in m_landbreakList)
		{
			skel.gameObject.GetComponent<Renderer>().sortingLayerName = layerName;
		}
	}
}
