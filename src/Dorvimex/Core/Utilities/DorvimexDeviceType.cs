/*
 * Protobuf-tagged device platform, with None as the default 0, then Android and iOS.
 */
using ProtoBuf;

namespace Dorvimex.Core.Utilities
{
    [ProtoContract]
    public enum DorvimexDeviceType
    {
        None,
        Android,
        iOS
    }
}
