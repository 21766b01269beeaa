/*
 * Initialises a list of sub-skills with the same caster, input, parent and root as this skill. It
 * also keeps each sub-skill's SpriteRenderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sword_KuSaNaGiNoTsuRuGi : OSkillLeafBase {
	public List<OSkillBase> subSkills = new List<OSkillBase> ();

	private List<SpriteRenderer> subSkillRenderer = new List<SpriteRenderer> ();

	

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot) {
		base.init (caster, skillInput, parent, skillRoot);
		subSkillRenderer.Clear ();
		// The sub-skills get this skill's parent, not this skill, as their parent.
		foreach (OSkillBase skill in this.subSkills) {
			skill.init (caster, skillInput, parent, skillRoot);
			this.subSkillRenderer.Add (skill.gameObject.GetComponent<SpriteRenderer> ());
		}


		
	}

	public override void Update ()
	{
		base.Update ();
		if ( !isInit ) {
			return;
		}

	}
}
