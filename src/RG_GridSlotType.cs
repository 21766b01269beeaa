/// <summary>
/// Grid slot kinds: normal, spawner or blocking.
/// </summary>
public enum RG_GridSlotType
{
	Normal,
	Spawner,
	Blocking
}
