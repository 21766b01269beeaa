/// <summary>
/// Transform data to serialize: position, rotation, scale, position with rotation, or all of them.
/// </summary>
public enum OnSerializeTransform
{
	OnlyPosition,
	OnlyRotation,
	OnlyScale,
	PositionAndRotation,
	All
}
