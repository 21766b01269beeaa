/// <summary>
/// Placement of a passive skill effect: none, the maximum area, or on the target.
/// </summary>
public enum PSkillEffectTarget
{
	None,
	MaxmiumArea,
	OnTarget
}
