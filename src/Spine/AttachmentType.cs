/*
 * Spine attachment kinds numbered 0 to 3, with lowercase names kept as written.
 */
namespace Spine
{
	public enum AttachmentType
	{
		region,
		boundingbox,
		mesh,
		skinnedmesh
	}
}
