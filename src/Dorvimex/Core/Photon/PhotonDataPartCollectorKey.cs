/*
 * Byte keys 200 to 203 naming the id, data, part number and last-part flag of a multi-part
 * payload.
 */
namespace Dorvimex.Core.Photon
{
    public enum PhotonDataPartCollectorKey : byte
    {
        ID = 200,
        Data = 201,
        Part = 202,
        IsLastPart = 203
    }
}
