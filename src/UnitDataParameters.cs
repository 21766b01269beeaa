/*
 * Groups the percentage values a summon uses to scale hit points, attack, defence, agility,
 * dexterity, resistance and size. They are filled in from the skill input before use.
 */
using UnityEngine;

[System.Serializable]
public class UnitDataParameters
{
	public OSkillValue hpPercent = new OSkillValue();
	public OSkillValue atkPercent = new OSkillValue();
	public OSkillValue defPercent = new OSkillValue();
	public OSkillValue agiPercent = new OSkillValue();
	public OSkillValue dexPercent = new OSkillValue();
	public OSkillValue resPercent = new OSkillValue();
	public OSkillValue size = new OSkillValue();

	/// <summary>
	/// Resolves every value against the skill input, passing 0.0f each time. It must run before any
	/// realValue is read, as OSkillSummon does right after base.init.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput)
	{
		HandleOSkillValue.handleValue(hpPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(atkPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(defPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(agiPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(dexPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(resPercent, skillInput, 0.0f);
		HandleOSkillValue.handleValue(size, skillInput, 0.0f);
	}
}
