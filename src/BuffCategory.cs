/// <summary>
/// The sign of the value gives the category: negative, zero for neutral, or positive.
/// </summary>
public enum BuffCategory
{
	GeneralNegative = -1, Neutral = 0, GeneralPositive = 1
}
