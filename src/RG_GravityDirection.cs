/// <summary>
/// Gravity directions that use the same two-digit column-row codes as gem directions; NoData is -1.
/// </summary>
public enum RG_GravityDirection
{
	NoData = -1,
	Middle = 22,
	Up = 23,
	Down = 21,
	Left = 12,
	Right = 32
}
