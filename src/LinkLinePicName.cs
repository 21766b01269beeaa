/// <summary>
/// Link line picture names: one to four lines, then an arrow.
/// </summary>
public enum LinkLinePicName
{
	OneLine,
	TwoLine,
	ThreeLine,
	FourLine,
	Arrow
}
