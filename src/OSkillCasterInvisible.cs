/*
 * Hides the caster while the skill object exists and makes it visible again when the object is
 * really destroyed.
 */
using UnityEngine;

public class OSkillCasterInvisible : OSkillLeafBase
{
	public override void init(
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		if(caster != null)
			caster.setUnitToInvisible();
	}

	public override void realDestroy ()
	{
		if(caster != null)
			caster.setUnitToVisible();
		// Visibility is restored before the base teardown runs.
		base.realDestroy ();
	}
}
