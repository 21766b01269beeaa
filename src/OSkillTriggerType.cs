/// <summary>
/// What starts a skill: a gem connection, an ultimate, a normal attack or a passive skill.
/// </summary>
public enum OSkillTriggerType
{
	GemConnection,
	Ultimate,
	NormalAttack,
	PassiveSkill
}
