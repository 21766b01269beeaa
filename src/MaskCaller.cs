using System.Collections.Generic;

/// <summary>
/// A skill that asks BattleContorller for the black mask: its own renderers (m_skill) and the units
/// in m_units are raised to the Super_FX layer while it is the newest caller.
/// </summary>
public class MaskCaller
{
	public BaseSkill m_skill;
	public List<BattleUnitController> m_units = new List<BattleUnitController>();
}
