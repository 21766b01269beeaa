/*
 * Plays a short grow animation, rotating m_shikigami about x from m_startAngle to 0 over
 * m_growTime, then calls m_ready once with its own transform and disables itself on the following
 * frame. Each enable runs initialize, which resets the timer and rotation and restarts the effect
 * particles, so the object can replay.
 */
using UnityEngine;

public class Shikigami_prepare : MonoBehaviour 
{
	public delegate void ReadyFunction(Transform trans);

	[SerializeField] private GameObject m_shikigami;
	[SerializeField] private Renderer m_shikigamiRender;

	[SerializeField] private float m_startAngle = 60;
	[SerializeField] private float m_growTime = 0.3f;

	[SerializeField] private ParticleSystem[] m_effectPrticles;

	public ReadyFunction m_ready;

	private float m_timeCounter;
	private bool m_isFinished;

	private void Awake()
	{
		m_shikigamiRender.sortingLayerName = "FX";
		foreach (ParticleSystem ps in m_effectPrticles) {
			ps.loop = false;
			ps.Stop ();
		}
	}

	void Update () 
	{
		if (!m_isFinished) {
			m_timeCounter += Time.deltaTime;
			if (m_timeCounter >= m_growTime) {
				// Clamping makes the final lerp land exactly on 0; halfway through, at 0.15 s of
				// 0.3 s with a 60° start, the angle is 30°.
				m_timeCounter = m_growTime;
				m_isFinished = true;
				if (m_ready != null) {
					m_ready (this.transform);
				}
			} 
			float curAngle = Mathf.Lerp (m_startAngle, 0, m_timeCounter / m_growTime);
			m_shikigami.transform.localRotation = Quaternion.Euler (new Vector3 (curAngle, 0, 0));
		} else {
			this.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		initialize ();
	}

	public void initialize()
	{
		m_timeCounter = 0;
		m_isFinished = false;
		m_shikigami.transform.localRotation = Quaternion.Euler (new Vector3 (m_startAngle, 0, 0));
		foreach (ParticleSystem ps in m_effectPrticles) {
			ps.Play ();
		}
	}
}
