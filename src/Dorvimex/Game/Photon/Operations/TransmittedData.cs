/*
 * Protobuf-tagged filter for whether a gacha buy must be free, and mail target scopes with None as
 * 0.
 */
using ProtoBuf;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public enum BuyGachaAllowType
    {
        NoMatter,
        IsFree,
        IsNotFree
    }

    /// <summary>
    /// Currently available: "SpecificPlayerKey"
    /// </summary>
    public enum MailTargetType
    {
        None,
        SpecificPlayerKey,
        SpecificServerId,
    }
}
