/*
 * Plays a rune-sealing effect. On Start, initialize stops and disables looping on every particle
 * system and hides the runes. startSkill then places each rune 25 units above its target point and
 * starts startEffect. That coroutine drops the runes in 0.05-second steps, each landing and
 * playing its path particles. After a hold, it hides the runes, plays the main particles and sets
 * m_effectEnd. m_runePositions and m_runePaths are indexed in parallel with m_runes and must be at
 * least as long.
 */
using UnityEngine;
using System.Collections;

public class SealOfDemonObject : MonoBehaviour {

	[SerializeField]
	private GameObject[] m_runes;
	[SerializeField]
	private Transform[] m_runePositions;
	[SerializeField]
	private ParticleSystem[] m_runePaths;
	[SerializeField]
	private ParticleSystem[] m_particles;

	private bool m_isFinished = false;
	private bool m_effectEnd = false;
	private MaskCaller m_selfCaller;

	[SerializeField]
	private float m_runeFlashTime = 0.3f;
	[SerializeField]
	private float m_runeHoldeTime = 0.1f;

	void Awake () {
		
	}

	void Start () {
		initialize();

		startSkill();
	}
	// Update is called once per frame
	void Update () {
		if ( !m_isFinished ) {
			if ( m_effectEnd ) {
				bool allDead = true;
				foreach ( ParticleSystem particle in m_particles ) {
					if ( particle.IsAlive(true) ) {
						allDead = false;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The rune slides down from 25 units above its point to the point over m_runeFlashTime, one
	/// step per frame.
	/// </summary>
	IEnumerator singleRunMove(int index) {
		float timeCounter = 0f;
		bool end = false;
		while ( !end ) {
			if ( timeCounter < m_runeFlashTime ) {
				float lerp = Mathf.Lerp(25f, 0f, (timeCounter) / m_runeFlashTime);
				m_runes[index].transform.position = m_runePositions[index].position + new Vector3(0f, lerp, 0f);
			} else {
				// Once the flight time is used up, the rune snaps exactly onto its point, so the
				// last frame's lerp leaves no gap.
				m_runes[index].transform.position = m_runePositions[index].position;
				//manipulate path
				m_runePaths[index].Play();
				end = true;
				break;
			}
			yield return null;
			timeCounter += Time.deltaTime;
		}
	}
	IEnumerator startEffect() {
		m_effectEnd = false;
		for ( int i = 0; i < m_runes.Length; ++i ) {
			StartCoroutine( singleRunMove(i) );
			yield return new WaitForSeconds(0.05f);
		}
		// This wait makes the hold start when the last rune lands. With 4 runes and a 0.3 s flash,
		// the last rune starts at 0.15 s and the loop ends at 0.2 s. Waiting 0.25 s more reaches
		// 0.45 s, which is 0.15 s + 0.3 s.
		yield return new WaitForSeconds(m_runeFlashTime-0.05f);

		yield return new WaitForSeconds(m_runeHoldeTime);

		for ( int i = 0; i < m_runes.Length; ++i ) {
			m_runes[i].gameObject.SetActive(false);
		}

		foreach ( ParticleSystem particle in m_particles ) {
			particle.Play();
		}
		m_effectEnd = true;
	}
	void startSkill() {
		for ( int i = 0; i < m_runes.Length; ++i ) {
			m_runes[i].gameObject.SetActive(true);
			// The 25-unit start height matches the value singleRunMove lerps down from.
			m_runes[i].transform.position = m_runePositions[i].position + new Vector3(0f, 25f, 0f);
		}

		StartCoroutine( startEffect() );

		m_isFinished = false;
	}

	public void initialize() {
		foreach ( ParticleSystem particle in m_particles ) {
			particle.gameObject.SetActive(true);
			particle.loop = false;
			particle.Stop();
		}

		for ( int i = 0; i < m_runes.Length; ++i ) {
			m_runes[i].gameObject.SetActive(false);
		}
			
		foreach ( ParticleSystem particle in m_runePaths ) {
			particle.gameObject.SetActive(true);
			particle.loop = false;
			particle.Stop();
		}

	} 
	
}
