/// <summary>
/// Neighbor directions coded as two digits, with the tens digit for column and the ones digit for
/// row; for example LeftUp is 13. NotNeighbor is -1.
/// </summary>
public enum RG_GemDirection
{
	NotNeighbor = -1,
	Middle = 22,
	Up = 23,
	Down = 21,
	Left = 12,
	Right = 32,
	LeftUp = 13,
	LeftDown = 11,
	RightUp = 33,
	RightDown = 31
}
