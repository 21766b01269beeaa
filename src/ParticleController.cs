/*
 * Places one instance of a particle prefab at each point sampled by a LinePathSampler and fires
 * bursts from them. initialize must run first to build the list. emitParticles bursts every system
 * at once with its maxParticles. emitParticlesSequencely bursts them one by one, waiting the given
 * seconds between each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour {
	[SerializeField]
	private GameObject m_particlePrefab;
	[SerializeField]
	private LinePathSampler m_path;

	private List<ParticleSystem> m_lineParticles = new List<ParticleSystem>();

	private IEnumerator emitParticlesSequencely(float time) {
		//emit from root to outward
		foreach(ParticleSystem particle in m_lineParticles) {
			particle.Emit(particle.maxParticles);
			//wait for time
			yield return new WaitForSeconds(time);
		}
		yield return null;
	}

	public void initialize() {
		if(m_path != null) {
			//initializeparticle;
			m_path.sampleCalculate();
			foreach(Vector3 pos in m_path.SamplePoint) {
				GameObject particleObj = (GameObject) Instantiate(m_particlePrefab);
				particleObj.transform.SetParent(this.transform);
				particleObj.transform.position = pos;
				ParticleSystem particle = particleObj.GetComponent<ParticleSystem>();
				m_lineParticles.Add(particle);
			}
		}
	}

	public void emitParticles() {
		foreach(ParticleSystem particle in m_lineParticles) {
			particle.Emit(particle.maxParticles);
		}
	}
}
