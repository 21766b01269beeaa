/*
 * Spine blend modes: normal 0, additive 1, multiply 2, screen 3.
 */
namespace Spine
{
	public enum BlendMode
	{
		normal,
		additive,
		multiply,
		screen
	}
}
