/// <summary>
/// An OSkill caster in BattleContorller's black mask chain; isSuperFX marks the one caller whose
/// skills sit on the Super_FX layer.
/// </summary>
public class NewMaskCaller
{
	public BattleUnitController m_caster;
	public bool isSuperFX = false;
}
