/// <summary>
/// Tooltip placement beside a rect, or centered on the rect or the screen.
/// </summary>
public enum ToolTipSide
{
	Right,
	Left,
	Top,
	Bottom,
	CenterOfRect,
	CenterOfScreen
}
