/// <summary>
/// Three unit tiers in order: MINION 0, ELITE 1, HERO 2.
/// </summary>
public enum BattleUnitType
{
    MINION, 
    ELITE, 
    HERO
}
