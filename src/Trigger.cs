/// <summary>
/// Moments that fire an action: awake, click, transition begin or end, enable, or none.
/// </summary>
public enum Trigger
{
	OnAwake,
	OnClick,
	OnInTransitionBegin,
	OnInTransitionEnd,
	OnEnable,
	None
}
