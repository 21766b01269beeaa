/*
 * A drop rule row tied to a stage by XS_StageKey, holding a drop type, item id, chance and a
 * from/to value range. getDropItemEntry copies the item, chance and range into a DropItemEntry.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class XS_ItemDropDBEntity
    {
        public XS_ItemDropDBEntity()
        {

        }

        [Required]

        [ProtoMember(10)]
        [System.ComponentModel.DataAnnotations.Key]
        public int key {get;set;}

        /// <summary>
        /// The stage navigation has no ProtoMember, so only XS_StageKey is serialized.
        /// </summary>
        [ForeignKey("XS_StageKey")]
        public CampaignStageExcelEntity XS_stage { get; set; }
        [Required]
        [ProtoMember(12)]
        public int XS_StageKey { get; set; }

        [Required]
        [ProtoMember(20)]
        public XS_ItemDropType xsDropType { get; set; }

        [ProtoMember(30)]
        [Required]
        public int itemId { get; set; }

        [ProtoMember(40)]
        [Required]
        public float chance { get; set; }

        [ProtoMember(50)]
        [Required]
        public float fromValue { get; set; }

        [Required]
        [ProtoMember(60)]
        public float toValue { get; set; }



        //Service Function
        public DropItemEntry getDropItemEntry()
        {
            // Only the item id, chance and range are copied, so the stage and drop type are not
            // carried into the entry.
            DropItemEntry entry = new DropItemEntry();
            entry.itemId = this.itemId;
            entry.chance = this.chance;
            entry.fromValue = this.fromValue;
            entry.toValue = this.toValue;

            return entry;
        }
    }
}
