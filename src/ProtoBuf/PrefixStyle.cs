/*
 * Length prefix styles: none, a varint, or 32 bits in little- or big-endian order.
 */
namespace ProtoBuf
{
	public enum PrefixStyle
	{
		None,
		Base128,
		Fixed32,
		Fixed32BigEndian
	}
}
