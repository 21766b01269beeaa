/// <summary>
/// Named controller state changes, each pairing a source state with a target state.
/// </summary>
public enum RG_ControllerTransitionType
{
	NotInit_To_Working,
	Working_To_Pause,
	Pause_To_Working,
	Working_To_WaitingFalling,
	WaitingFalling_To_Working,
	WorkOrFalling_To_Fever,
	Fever_To_Working
}
