/// <summary>
/// Scroll axis: horizontal or vertical.
/// </summary>
public enum ScrollType
{
	Horizontal,
	Vertical
}
