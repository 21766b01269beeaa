/*
 * protobuf-net encodings: default, zigzag varint, two's complement varint, fixed-width, or group.
 */
namespace ProtoBuf
{
	public enum DataFormat
	{
		Default,
		ZigZag,
		TwosComplement,
		FixedSize,
		Group
	}
}
