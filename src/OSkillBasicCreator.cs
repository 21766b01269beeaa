/*
 * Creator that takes its child inputs straight from the inspector list and otherwise behaves as
 * OSkillCreatorBase.
 */
using UnityEngine;
using System.Collections.Generic;

public class OSkillBasicCreator : OSkillCreatorBase
{
	public List<OSkillChildInput> inspectorChildInputs = new List<OSkillChildInput>();

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		// Assigned before base.init so the list is in place when the base initialisation runs.
		childInputs = inspectorChildInputs;
		base.init(caster, skillInput, parent, skillRoot);
	}
}
