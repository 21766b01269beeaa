/// <summary>
/// Bit flags: Normal is ByParry|ByDodge, so 2|4 = 6, and SkillLevel equals ByLevelResist at 8;
/// MustHit is 0.
/// </summary>
public enum HitType
{
	MustHit = 0,
	MustNotHit = 1,
	ByParry = 2,
	ByDodge = 4,
    ByLevelResist = 8,
    Normal = ByParry | ByDodge, 
    SkillLevel = ByLevelResist,
}
