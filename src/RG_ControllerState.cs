/// <summary>
/// Gem controller states, from not initialized through working, paused and falling to fever.
/// </summary>
public enum RG_ControllerState
{
	NotInit,
	Working,
	Pause,
	WaitingFalling,
	Fever
}
