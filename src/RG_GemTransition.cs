/// <summary>
/// Allowed gem state changes, each named source_To_target.
/// </summary>
public enum RG_GemTransition
{
	Disappear_To_Creating,
	Creating_To_Falling,
	Falling_To_Idle,
	Idle_To_Falling,
	Idle_To_Selected,
	Selected_To_Idle,
	IdleSelected_To_Destroying,
	Detroying_To_Disappear
}
