/// <summary>
/// Loading stages spaced by tens, so numeric comparison follows their order; BeforeDone is 39, just
/// under Done at 40.
/// </summary>
public enum LoadingUnitState
{
	Start,
	ActionSent = 10,
	OverMinTime = 20,
	OverMaxTime = 30,
	BeforeDone = 39,
	Done = 40,
	Destroy = 50
}
