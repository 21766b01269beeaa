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
        /// Enchant points of an equipment item (kept in the database by HeroEquipDBEntity); -1
        /// marks an empty equipment slot.
        /// </summary>
        [ProtoMember(40)]
        [NotMapped]
        public int enchantValue { get; set; }

        /// <summary>
        /// The enchant level that enchantValue reaches in the table of the item's rank.
        /// </summary>
        [NotMapped]
        public EquipLevelExpData enchantLevelData
        {
            get { return EquipRankExcelManager.Instance.getEnchantLevel(excelData, enchantValue); }
        }

        /// <summary>
        /// Turns the whole units gathered in quantityPoint into quantity and returns how many
        /// were turned; quantityPoint keeps only the fraction.
        /// </summary>
        public int refreshQuantityAndPoint()
        {
            int wholeQuantity = (int)System.Math.Floor(quantityPoint);
            quantity += wholeQuantity;
            quantityPoint -= wholeQuantity;
            return wholeQuantity;
        }

        /// <summary>
        /// Scales the amount by ratio percent (100 keeps it); the fraction goes to quantityPoint.
        /// </summary>
        public void multiplyRatio(float ratio)
        {
            float total = (quantity + quantityPoint) * ratio / 100f;
            quantity = (int)System.Math.Floor(total);
            quantityPoint = total - quantity;
        }

        /// <summary>
        /// The item's row in the item table; null for an id the table does not hold.
        /// </summary>
        [NotMapped]
        public ItemExcelEntity excelData
        {
            get { return ItemExcelManager.Instance.GetDataByID(itemId); }
        }

        /// <summary>
        /// The item's description text, its placeholders filled for this entity's enchant points.
        /// </summary>
        [NotMapped]
        public string getDisplayString
        {
            get { return excelData.getFinalDisplayText(enchantValue); }
        }

        public override string ToString()
        {
            return string.Format("itemId={0}, quantity={1}, quantityPoint={2}", itemId, quantity, quantityPoint);
        }
    }
}
