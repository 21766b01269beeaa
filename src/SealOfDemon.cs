/*
 * Plays a timed area spell: runes drop into place, their trails and impact particles play, and
 * after a delay every opponent-layer collider in a box around the spell is knocked up and damaged.
 * Start places the effect through initialize. startSkill then raises the runes, launches the
 * startEffect coroutine and opens a black mask tied to a fresh MaskCaller. The coroutine sets
 * m_effectEnd once damage is dealt. Update then waits for the impact particles to die, fades the
 * mask out with the same caller, and either destroys the object or, with m_loop, restarts the
 * whole sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SealOfDemon : BaseSkill 
{
	[SerializeField] private GameObject[] m_runes;
	[SerializeField] private Transform[] m_runePositions;
	/// <summary>
	/// Seconds each rune takes to fall from 25 units above its anchor down to it; startEffect also
	/// waits this long for the last rune.
	/// </summary>
	[SerializeField] private float m_runeFlashTime = 0.3f;
	[SerializeField] private float m_runeHoldeTime = 0.1f;
	/// <summary>
	/// Seconds between starting the impact particles and applying damage.
	/// </summary>
	[SerializeField] private float m_hitDelay = 0.5f;

	[SerializeField] private ParticleSystem[] m_runePaths;
	[SerializeField] private ParticleSystem[] m_particles;

	[SerializeField] private bool m_loop = false;
	/// <summary>
	/// Set by startEffect only after the hit is applied; Update checks particle lifetimes only once
	/// it is true.
	/// </summary>
	private bool m_effectEnd;

	/// <summary>
	/// A new caller is made by each startSkill, and that same instance is passed to
	/// blackMaskFadeOut, so the mask opened for a run is the one closed.
	/// </summary>
	private MaskCaller m_selfCaller;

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
			if (m_effectEnd) {
				// isAlive stays true only when none of the impact particles, children included,
				// reports alive; that is the cue to fade the mask and finish.
				bool isAlive = true;
				foreach (ParticleSystem part in m_particles) {
					if (part.IsAlive (true)) {
						isAlive = false;
						break;
					}
				}
				if (isAlive) {
					BattleContorller.Instance.blackMaskFadeOut (m_selfCaller);
					m_isFinished = true;
				}
			}
		} else {
			// The finished state is handled on the next frame: the object is destroyed, or with
			// looping the flag is reset and the sequence replays, which opens a new mask.
			if (!m_loop) {
				GameObject.Destroy (this.gameObject);
			} else {
				m_isFinished = false;
				startSkill ();
			}
		}
	}

	private IEnumerator singleRunMove(int index)
	{
		float timeCounter = 0;
		bool end = false;
		while (!end) {
			if (timeCounter < m_runeFlashTime) {
				// The offset shrinks linearly from 25 to 0; at 0.15 s of a 0.3 s flash, the rune
				// sits 12.5 units above its anchor.
				float move = Mathf.Lerp (25, 0, timeCounter / m_runeFlashTime);
				m_runes [index].transform.position = m_runePositions [index].position + new Vector3 (0, move, 0);
			} else {
				// Once time is up, the rune snaps exactly onto its anchor, so a long final frame
				// cannot leave it short, and its trail particle starts.
				m_runes [index].transform.position = m_runePositions [index].position;
				m_runePaths [index].Play ();
				end = true;
				break;
			}
			yield return null;
			timeCounter += Time.deltaTime;
		}
	}

	private IEnumerator startEffect()
	{
		m_effectEnd = false;
		for (int i = 0; i < m_runes.Length; i++) {
			StartCoroutine (singleRunMove(i));
			yield return new WaitForSeconds (0.05f);
		}
		// The loop already waited 0.05 s after the last rune started, so this tops the wait up to
		// one flash time; with four runes and a 0.3 s flash, falls start at 0, 0.05, 0.1 and 0.15
		// s, and this wait ends at 0.45 s, when the last rune lands.
		yield return new WaitForSeconds (m_runeFlashTime - 0.05f);
		yield return new WaitForSeconds (m_runeHoldeTime);
		for (int i = 0; i < m_runes.Length; i++) {
			m_runes [i].gameObject.SetActive (false);
		}
		foreach (ParticleSystem particle in m_particles) {
			particle.Play ();
		}
		yield return new WaitForSeconds (m_hitDelay);
		if (m_parentController != null) 
		{
			// Defaults to the enemy layer if the caster's camp is neither listed value.
			string opponentLayer = "Enemy";
			switch (m_parentController.BattleUnitCamp) {
			case BattleUnitController.UnitCamp.PLAYER:
				opponentLayer = "Enemy";
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				opponentLayer = "Player";
				break;
			}
			Vector3 pos = this.transform.position;
			Vector2 currentPoint = new Vector2 (pos.x, transform.position.y);

			// The overlap box is 20 units wide, centred on the spell's x, and reaches from its
			// height up to 10 units above.
			Vector2 pointA = currentPoint + new Vector2 (-10, 10);
			Vector2 pointB = currentPoint + new Vector2 (10, 0);
			Collider2D[] targets = null;
			targets = Physics2D.OverlapAreaAll (pointA, pointB, 1 << LayerMask.NameToLayer (opponentLayer));
			if (targets != null) {
				foreach (Collider2D collider in targets) {
					BattleUnitController target = collider.gameObject.GetComponent<BattleUnitController> ();
					if (target != null) {
						// Each collider that has a BattleUnitController is knocked straight up,
						// then takes magic damage from the caster's multiplier and flat bonus.
						target.knocked (new Vector2 (0, 35));
						BaseSkill.hitFunction (m_parentController, target, m_skillDamageMultiple, m_skillDamageAdd, AtkAttri.MAGIC);
					}
				}
			}
		}
		// This is set even when there is no caster, so Update can still finish the skill.
		m_effectEnd = true;
	}

	private void startSkill()
	{
		// Runes begin 25 units above their anchors, the same value singleRunMove lerps from, so
		// they do not jump on its first frame.
		for (int i = 0; i < m_runes.Length; i++) {
			m_runes [i].gameObject.SetActive (true);
			m_runes[i].transform.position = m_runePositions [i].position + new Vector3(0, 25, 0);
		}
		StartCoroutine (startEffect ());
		m_isFinished = false;

		m_selfCaller = new MaskCaller ();
		m_selfCaller.m_skill = this;
		if (m_parentController != null) {
			m_selfCaller.m_units.Add (m_parentController);
		}
		BattleContorller.Instance.startBlackMask (m_selfCaller);
	}

	/// <summary>
	/// Places the effect at the midpoint of the leftmost and rightmost visible opponents, at the
	/// caster's height and depth: visible opponents at x = 4 and x = 20 put it at x = 12, and a
	/// single visible opponent puts it on that unit. It then leaves the particles stopped and
	/// non-looping and the runes hidden.
	/// </summary>
	public override void initialize()
	{
		if (m_parentController != null) 
		{
			List<BattleUnitController> opponentsList = null;
			switch (m_parentController.BattleUnitCamp) {
			case BattleUnitController.UnitCamp.PLAYER:
				opponentsList = BattleContorller.Instance.BattleEnemyList;
				break;
			case BattleUnitController.UnitCamp.ENEMY:
				opponentsList = BattleContorller.Instance.BattleHeroList;
				break;
			}
			bool isSet = false;
			if (opponentsList != null) {
				BattleUnitController leftUnit = null;
				BattleUnitController rightUnit = null;
				foreach (BattleUnitController unit in opponentsList) {
					if (unit.IsVisible) {
						if (leftUnit == null) {
							leftUnit = unit;
						} else {
							if (leftUnit.transform.position.x > unit.transform.position.x) {
								leftUnit = unit;
							}
						}
						if (rightUnit == null) {
							rightUnit = unit;
						} else {
							if (rightUnit.transform.position.x < unit.transform.position.x) {
								rightUnit = unit;
							}
						}
					}
				}
				if (leftUnit != null && rightUnit != null) {
					isSet = true;
					this.transform.position = new Vector3 ((leftUnit.transform.position.x + rightUnit.transform.position.x) / 2, 
					                                       m_parentController.transform.position.y, 
					                                       m_parentController.transform.position.z);
				}
			}

			// With no visible opponent, or a camp that is neither listed value, the effect goes 10
			// units plus the caster's width ahead; a width of 2 while facing left gives the
			// caster's x minus 12.
			if (!isSet) {
				float distance = 10 + m_parentController.Width;
				this.transform.position = new Vector3 (m_parentController.transform.position.x + distance * (m_facingRight ? 1 : -1), 
				                                       m_parentController.transform.position.y,
				                                       m_parentController.transform.position.z);
			}
		}

		foreach (ParticleSystem part in m_particles) {
			part.gameObject.SetActive (true);
			// Forcing one-shot playback lets Update's IsAlive check eventually see the impact
			// particles end.
			part.loop = false;
			part.Stop ();
		}

		for (int i = 0; i < m_runes.Length; i++) {
			m_runes [i].gameObject.SetActive (false);
		}
		foreach (ParticleSystem particle in m_runePaths) {
			particle.gameObject.SetActive (true);
			particle.loop = false;
			particle.Stop ();
		}
	}

	/// <summary>
	/// Moves every particle and rune renderer to the given sorting layer; each element must carry
	/// the matching renderer component.
	/// </summary>
	public override void setRenderLayer(string layerName)
	{
		foreach (ParticleSystem particle in m_particles) {
			ParticleSystemRenderer renderer = particle.GetComponent<ParticleSystemRenderer> ();
			renderer.sortingLayerName = layerName;
		}
		foreach (ParticleSystem particle in m_runePaths) {
			ParticleSystemRenderer renderer = particle.GetComponent<ParticleSystemRenderer> ();
			renderer.sortingLayerName = layerName;
		}
		for (int i = 0; i < m_runes.Length; i++) {
			Renderer renderer = m_runes [i].gameObject.GetComponent<Renderer> ();
			renderer.sortingLayerName = layerName;
		}
	}
}
