using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One attribute an item gives (a cell part "Type:base:increase" of the item table).
    /// </summary>
    [ProtoContract]
    public class ItemAttribute
    {
        [ProtoMember(10)]
        public string typeString;

        [ProtoMember(20)]
        public AttributeType attributeType;

        [ProtoMember(30)]
        public int baseValue;

        [ProtoMember(40)]
        public int increaseValue;

        /// <summary>
        /// The attribute's row of the fight power table (its name and icon).
        /// </summary>
        public FightPowerExcelEntity getData()
        {
            return FightPowerExcelManager.Instance.GetDataByID(this.attributeType);
        }
    }
}
