/// <summary>
/// Anchors for placing skill objects: points on the caster, the parent, the target, global space,
/// opponents, or the camera.
/// </summary>
public enum OSkillPositionType
{
	ByCaster,
	ByCasterMiddle,
	ByCasterTop,
	ByCasterHalfWidth,
	ByParent,
	ByTarget,
	ByGlobal,
	ByOpponentFirstOrOffset,
	ByOpponentMedianOrOffset,
	ByCamera,
	ByTargetOrOffset,
	ByTargetUnit
}
