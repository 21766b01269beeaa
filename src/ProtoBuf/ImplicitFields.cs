/*
 * protobuf-net choices for implicit fields: none, public members only, or all fields.
 */
namespace ProtoBuf
{
	public enum ImplicitFields
	{
		None,
		AllPublic,
		AllFields
	}
}
