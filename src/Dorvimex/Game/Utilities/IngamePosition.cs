/*
 * Formation rows Front 0, Middle 1 and Rear 2, so Front is the default value.
 */
namespace Dorvimex.Game.Utilities
{
	public enum IngamePosition
	{
		Front,
		Middle,
		Rear
	}
}
