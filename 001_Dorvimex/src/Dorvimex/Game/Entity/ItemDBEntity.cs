using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// A quantity of one item: a row of a player's bag, or an item given, paid or dropped.
    /// quantityPoint holds the fractional part that has not yet made a whole item.
    /// </summary>
    [ProtoContract]
    [Table("item")]
    public class ItemDBEntity
    {
        public ItemDBEntity()
        {
        }

        public ItemDBEntity(int itemId, int quantity, float quantityPoint = 0f)
        {
            this.itemId = itemId;
            this.quantity = quantity;
            this.quantityPoint = quantityPoint;
        }

        [Key]
        public int itemKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        [Required]
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public int itemId { get; set; }

        [ProtoMember(20)]
        [Required]
        public int quantity { get; set; }

        [ProtoMember(30)]
        [Required]
        public float quantityPoint { get; set; }

        /// <summary>
        /// The item's row in the item table; null for an id the table does not hold.
        /// </summary>
        [NotMapped]
        public ItemExcelEntity excelData
        {
            get { return ItemExcelManager.Instance.GetDataByID(itemId); }
        }

        public override string ToString()
        {
            return string.Format("itemId={0}, quantity={1}, quantityPoint={2}", itemId, quantity, quantityPoint);
        }
    }
}
