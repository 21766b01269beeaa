/// <summary>
/// Skill source kinds: an existing GameObject or a string.
/// </summary>
public enum OSkillSourceType
{
	FromGameObject,
	FromString
}
