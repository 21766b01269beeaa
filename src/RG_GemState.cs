/// <summary>
/// Gem lifecycle states: disappear, idle, selected, falling, destroying and creating.
/// </summary>
public enum RG_GemState
{
	Disappear,
	Idle,
	Selected,
	Falling,
	Destroying,
	Creating
}
