/*
 * Plays a one-shot Spine animation on the caster, buffs the caster with an AngerEnhancement, and
 * dims the battlefield with a black mask until the animation's object is switched off. Start snaps
 * the skill to the parent unit and runs startSkill. Update watches the Spine object's active flag.
 * Once that object is off, Update fades the mask out with the same MaskCaller, fires
 * m_skillFinish, and on the next frame either restarts or destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChiYouAngerSkill : BaseSkill {
	/// <summary>
	/// Buff whose Enable and Disable are handed to the base Enhancement through m_onEnable and
	/// m_onDisable. Enable calls changeSizeAnimated on the parent with 2f and 0.15f and spawns an
	/// effect that follows the parent. Disable calls it with 1f and 0.3f and destroys that effect.
	/// </summary>
	public class AngerEnhancement : Enhancement {
		private BattleUnitController m_parent;
		private GameObject m_effectPrefab;
		private GameObject m_effect;
		public AngerEnhancement(BattleUnitController parent, GameObject effectPrefab = null) : base(1012, 5, new Enhance[]{
			new Enhance(Enhance.EnhancementType.ATK_SPEED_MULTIPLE, 1f),
		}) {
			m_parent = parent;
			m_onEnable = Enable;
			m_onDisable = Disable;
			m_effectPrefab = effectPrefab;
		}

		public void Enable() {
			m_parent.changeSizeAnimated(2f, 0.15f);

			if(m_effectPrefab != null && m_parent != null) {
				GameObject effect = FXHandler.Instance.CreateFX(m_effectPrefab, m_parent.transform.position, Quaternion.Euler(Vector3.zero));
				effect.transform.localScale = new Vector3(2, 2, 2);
				// TargetFollow keeps the effect on the parent, and the instance is kept in
				// m_effect so that Disable can remove it.
				effect.GetComponent<TargetFollow>().m_followTarget = m_parent.transform;
				m_effect = effect;
			}
		}

		public void Disable() {
			m_parent.changeSizeAnimated(1f, 0.3f);

			if(m_effect != null) {
				Object.Destroy(m_effect);
			}
		}
	}

	[SerializeField]
	private SkeletonAnimator m_spineAnim;
	[SerializeField]
	private GameObject m_buffEffectPrefab;
	public bool m_loop = false;

	private MaskCaller m_selfCaller;

	// Use this for initialization
	void Start () {
		initialize();
		startSkill();


	}
	
	// Update is called once per frame
	void Update () {
		if(!m_isFinished) {
			if(!m_spineAnim.gameObject.activeSelf) {
				BattleContorller.Instance.blackMaskFadeOut(m_selfCaller);
				if(m_skillFinish != null) {
					m_skillFinish();
				}
				m_isFinished = true;
			}
		}
		else {
			if(m_loop) {
				startSkill();
			}
			else {
				Destroy(this.gameObject);
			}
		}
	}

	IEnumerator delaySpineAnim(SkeletonAnimator anim, int count) {
		anim.enabled = false;
		for(int i=0;i<count;++i) {
			yield return 0;
		}
		anim.enabled = true;
	}

	private void startSkill() {
		m_spineAnim.gameObject.SetActive(true);
		StartCoroutine(delaySpineAnim(m_spineAnim, 2));

		if(m_parentController != null) {
			
			// A new buff object is attached on every start, including each loop restart, and a new
			// MaskCaller is built for it below.
			AngerEnhancement anger = new AngerEnhancement(m_parentController, m_buffEffectPrefab);
			
			m_parentController.enhancementAttach(anger);
		}

		m_isFinished = false;

		m_selfCaller = new MaskCaller();
		m_selfCaller.m_skill = this;
		if(m_parentController != null) {
			m_selfCaller.m_units.Add(m_parentController);
		}
		BattleContorller.Instance.startBlackMask(m_selfCaller);
	}

	public override void initialize() {
		if(m_parentController != null) {
			Vector3 basePos = m_parentController.transform.position;
			transform.position = basePos;
		}
	}

	public override void setRenderLayer(string layerName) {
		m_spineAnim.gameObject.GetComponent<Renderer>().sortingLayerName = layerName;
	}
}
