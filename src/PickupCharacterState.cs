/// <summary>
/// Pickup character movement states, from idle through walking, trotting and running to jumping.
/// </summary>
public enum PickupCharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
