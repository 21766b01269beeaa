/*
 * Leaf effect that asks the battle controller for a camera shake of the set time and force once,
 * when it is initialised.
 */
using UnityEngine;



public class OSkillCameraTrembling : OSkillLeafBase
{
	public float tremblingTime =1;
	public float tremblingForce =0.5f;

	public override void init(
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		startEffect();
	}

	void startEffect()
	{
		BattleContorller.Instance.cameraTrembling(tremblingTime, tremblingForce);
	}
}
