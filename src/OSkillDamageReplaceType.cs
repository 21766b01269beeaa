/// <summary>
/// Source of skill damage: a fixed value or the skill's parameters.
/// </summary>
public enum OSkillDamageReplaceType
{
	FromValue,
	FromParams
}
