/*
 * Runs a timed spike attack. shot starts a coroutine that shows the spike, waits shotTime, bursts
 * the ParticleController, then waits holdTime. It then sets the animator's End trigger, and after
 * fadeOutTime hides the spike and raises IsFinish. initialize must succeed first; it needs both
 * the spike and particle references and only runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeController : MonoBehaviour {
	[SerializeField]
	private GameObject m_spike;
	public bool IsFinish {
		get {
			return m_isFinish;
		}
	}
	[SerializeField]
	private Animator m_spikeAnimator;
	[SerializeField]
	private ParticleController m_particle;

	private bool m_isInitialize = false;
	private bool m_isShotting = false;
	private bool m_isFinish = false;

	private IEnumerator holdOnThenInActive(float time) {
		yield return new WaitForSeconds(time);
		m_spike.SetActive(false);
		m_isShotting = false;
		m_isFinish = true;
	}

	private void startSpikeShot() {
		m_isShotting = true;
		//spike appear
		m_spike.SetActive(true);
	}

	private void endSpikeShot(float fadeOutTime) {
		//hold on for sec;
		m_spikeAnimator.SetTrigger("End");
		StartCoroutine(holdOnThenInActive(fadeOutTime));
		

	}

	private IEnumerator shotSpike(float shotTime, float holdTime, float fadeOutTime) {

		startSpikeShot();

		//wait for shot
		yield return new WaitForSeconds(shotTime);

		m_particle.emitParticles();

		//hold on as holdTime
		yield return new WaitForSeconds(holdTime);

		//end
		endSpikeShot(fadeOutTime);
	}

	public void initialize() {
		if(!m_isInitialize) {
			if(m_spike == null || m_particle == null) {
				return;
			}
			m_spike.SetActive(false);
			m_particle.initialize();

			m_isInitialize = true;
			m_isShotting = false;
			m_isFinish = false;
		}
	}

	public void shot(float shotTime, float holdTime, float fadeOutTime) {
		// m_isShotting stays true until the fade-out finishes, so calls during any phase of a shot
		// are ignored.
		if(m_isInitialize && !m_isShotting) {
			m_isFinish = false;
			StartCoroutine(shotSpike(shotTime, holdTime, fadeOutTime));
		}
	}
}
