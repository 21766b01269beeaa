/// <summary>
/// Passive skill timing kinds, from opening and every wave to triggers counted over attacks.
/// </summary>
public enum PSkillType
{
	None,
	Opening,
	EveryWave,
	EveryKSecond,
	OnCreate,
	TriggerKAttack,
	TriggerKAttackHit
}
