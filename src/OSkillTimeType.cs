/// <summary>
/// When a skill acts: at start, on trigger, or on one or many collisions.
/// </summary>
public enum OSkillTimeType
{
	ByStarting,
	ByTrigger,
	ByCollisionOnce,
	ByCollisionMultiple
}
