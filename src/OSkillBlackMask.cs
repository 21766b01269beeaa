/*
 * Leaf effect that builds a mask caller holding the caster and destroys itself maskTime seconds
 * after init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class OSkillBlackMask : OSkillLeafBase
{
	public float maskTime =1;

	NewMaskCaller m_selfCaller;

	public override void init(
		BattleUnitController caster,
		OSkillInput skillInput,
		OSkillBase parent, 
		FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		startEffect();
	}

	IEnumerator endEffect()
	{
		// The wait runs in a Unity coroutine, so it depends on the object staying active until
		// then.
		yield return new WaitForSeconds(maskTime);
		destroySelf();
	}

	void startEffect()
	{
		StartCoroutine(endEffect());
		m_selfCaller = new NewMaskCaller ();
		if(caster!=null){
		m_selfCaller.m_caster = caster;
		}
	}

}
