/// <summary>
/// The first four members take 0 to 3 implicitly, and the explicit values continue 4 to 7 without a
/// gap.
/// </summary>
public enum CollisionHitType
{
	Ground, 
	Opponent,
	Ally,
	Self,    
	BuffAllyAll = 4,
    DebuffEnemyAll = 5,
    LeastHpRateAlly = 6,
    LeastHpRateOpponent = 7,
}
