/*
 * Shows a coloured light mask through the battle controller for maskTime seconds, then ends it and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OSkillLightMask : OSkillLeafBase
{
	public float maskTime =1;
	public Color maskColor = new Color(1,1,1,0.6f);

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
		yield return new WaitForSeconds(maskTime);
		// Ends the mask before destroySelf, so the mask is not left on after the object goes.
		BattleContorller.Instance.endNewLightMask();
		destroySelf();
	}

	void startEffect()
	{
		StartCoroutine(endEffect());
		BattleContorller.Instance.startNewLightMask(maskColor);
	}

}
