/// <summary>
/// Skill prefab creation states, from not started through waiting check to created.
/// </summary>
public enum OSkillPrefabState
{
	NotStart,
	WatingCheck,
	Created
}
