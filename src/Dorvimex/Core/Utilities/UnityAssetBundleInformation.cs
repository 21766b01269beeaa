/*
 * Protobuf-serializable record that pairs an asset bundle version number with its CRC value.
 */
using System.ComponentModel.DataAnnotations;


namespace Dorvimex.Core.Utilities
{
    [ProtoBuf.ProtoContract]
    public class UnityAssetBundleInformation
    {
        [ProtoBuf.ProtoMember(10)]
        public int Version;

        [ProtoBuf.ProtoMember(20)]
        public uint CRC;
        
    }
}
