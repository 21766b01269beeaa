/*
 * Event handler delegate types for lock contention and type-format events.
 */
namespace ProtoBuf.Meta
{
	public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);
	public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}
