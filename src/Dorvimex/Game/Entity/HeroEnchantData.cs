using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One unlocked enchant slot of a hero: the enchant rolled on each attribute type.
    /// </summary>
    [ProtoContract]
    public class HeroEnchantData
    {
        [ProtoMember(10)]
        public Dictionary<AttributeType, EnchantDBEntity> attributeDic = new Dictionary<AttributeType, EnchantDBEntity>();
    }
}
