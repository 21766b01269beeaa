/*
 * Pools on-screen target markers for skills being aimed. ShowTargets queues a skill with its
 * caster. Each frame, Update asks every queued skill's effect targets for anchor units, gives each
 * anchor one pooled marker, grows the pool when it runs short and hides the unused markers. When
 * the queue empties, all markers are hidden once. Every method does nothing until init has
 * gathered the child markers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetObjectPoolController : MonoBehaviour {

	private static TargetObjectPoolController _instance;
	public static TargetObjectPoolController Instance {
		get { return _instance; }
	}

	List<OSkillTargetController> targetObjList = new List<OSkillTargetController>();
	private OSkillTargetController targetObjPrefab;
	List<FullOSkillWithCaster> m_skillList = new List<FullOSkillWithCaster>();

	private bool isShowing = false;
	private bool isInit = false;

	void Awake() {
		_instance = this;
	}


	void OnDestroy() {
		_instance = null;
	}

	public void init()
	{
		isInit = true;
		foreach(Transform childTransform in transform)
		{
			var oSkillTargetController = childTransform.GetComponent<OSkillTargetController>();
			if(oSkillTargetController != null)
			{
				// The first child marker becomes the template for new markers, so the pool can
				// grow only if at least one child has an OSkillTargetController.
				if(targetObjPrefab == null)
				{
					targetObjPrefab = oSkillTargetController;
				}
				targetObjList.Add(oSkillTargetController);
			}
		}
	}

	void Update() {
		if (isInit) {
			if (m_skillList.Count > 0) {
				isShowing = true;
				UpdateTarget ();
			} else {
				if (isShowing) {
					HideAllTarget ();
					// isShowing makes the hide pass run only on the frame the queue becomes empty,
					// not on every frame.
					isShowing = false;
				}
			}
		}
	}

	public void ShowTargets(FullOSkill skill, BattleUnitController caster, bool isClear, OSkillInput skillInput = null) {
		if (isInit) {
			if (isClear) {
				ClearTargets ();
			}
			m_skillList.Add (new FullOSkillWithCaster (skill, caster, skillInput));
		}
	}

	public void ClearTargets() {
		if (isInit) {
			foreach (FullOSkillWithCaster skillWithCaster in m_skillList) {
				foreach(OSkillEffectTarget target in skillWithCaster.skill.effectTargetList) {
					// Each effect target drops the targets it holds for that caster before the
					// queue is emptied.
					target.ClearNowTargets (skillWithCaster.caster);
				}
			}
			m_skillList.Clear ();
		}
	}

	private void UpdateTarget() {
		if (isInit) {
			int nowNumber = 0;
			foreach (FullOSkillWithCaster skillWithCaster in m_skillList) {
				if(!skillWithCaster.caster.IsDead)
				{
					foreach (OSkillEffectTarget target in skillWithCaster.skill.effectTargetList) {
						List<TargetAnchorAndOffset> anchorList = target.GetTargetAnchorList(skillWithCaster.caster, skillWithCaster.skillInput);
						foreach (TargetAnchorAndOffset targetAndOffset in anchorList) {
							if (targetAndOffset.anchorUnit != null) {
								if (nowNumber >= targetObjList.Count) {
									OSkillTargetController newTarget = Instantiate (targetObjPrefab);
									newTarget.transform.SetParent (this.transform);
									newTarget.transform.localPosition = Vector3.zero;
									newTarget.transform.localScale = Vector3.one;
									targetObjList.Add (newTarget);
								}
								// A range of 0 draws a single-unit marker, white for the Ally side
								// and red otherwise; any other range draws an area marker of that
								// size around the anchor, shifted by the skill's cast offset.
								if (target.effectRange == 0) {
									if (target.side != OSkillEffectTarget.Side.Ally) {
										// enemy
										targetObjList [nowNumber].ShowSingleTarget (targetAndOffset.anchorUnit.m_middlePoint, targetAndOffset.anchorUnit.getSortingLayerOrder () + 1, targetAndOffset.offset, Color.red);
									} else {
										// neutral or ally
										targetObjList [nowNumber].ShowSingleTarget (targetAndOffset.anchorUnit.m_middlePoint, targetAndOffset.anchorUnit.getSortingLayerOrder () + 1, targetAndOffset.offset, Color.white);
									}
								} else {
									targetAndOffset.offset += skillWithCaster.skill.castOffset;
									targetObjList [nowNumber].ShowAreaTarget (targetAndOffset.anchorUnit.transform, target.effectRange, targetAndOffset.offset);
								}
								nowNumber++;
							}

						}
					}
				}
			}
			// Markers past nowNumber went unused this frame, so they are hidden but kept for
			// reuse.
			for (int i = nowNumber; i < targetObjList.Count; i++) {
				targetObjList [i].Hide ();
			}
		}
	}

	void HideAllTarget() {
		if (isInit) {
			foreach (OSkillTargetController target in targetObjList) {
				target.Hide ();
			}
		}
	}
}
/// <summary>
/// Pairs a skill with its caster and optional input, so targets can be worked out for each caster
/// every frame.
/// </summary>
public class FullOSkillWithCaster{
	public FullOSkill skill;
	public BattleUnitController caster;
	public OSkillInput skillInput;
	public FullOSkillWithCaster(FullOSkill skill, BattleUnitController caster, OSkillInput skillInput = null){
		this.skill = skill;
		this.caster = caster;
		this.skillInput = skillInput;
	}
}
