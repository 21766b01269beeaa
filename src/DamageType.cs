/// <summary>
/// Damage and heal kinds; None is 0 and RatioOfMaxLife is 9.
/// </summary>
public enum DamageType
{
    None,
    PhysicalDamage,
    MagicDamage,
    TrueDamage,
    Heal,
    PhysicalOverTime,
    MagicOverTime,
    HealOverTime,
	RatioOfCurrentLife, 
	RatioOfMaxLife,
}
