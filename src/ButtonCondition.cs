/// <summary>
/// Button condition codes are fixed at 0 to 4, with None as 0.
/// </summary>
public enum ButtonCondition
{
	None = 0,
	LevelUp = 1,
	RankUp = 2,
	Unlock = 3,
    ShowModel = 4,
}
