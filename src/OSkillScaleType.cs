/// <summary>
/// Reference used to scale a skill object: global, caster, parent or target.
/// </summary>
public enum OSkillScaleType
{
	ByGlobal,
	ByCaster,
	ByParent,
	ByTarget
}
