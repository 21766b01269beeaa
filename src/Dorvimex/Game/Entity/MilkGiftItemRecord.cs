/*
 * Maps one item inside a milk gift package: its item id, quantity, category and whether it is the
 * package's main item, linked to its MilkGiftPackageRecord through packageKey. Only packageKey and
 * the item fields are serialized; key and the package navigation stay in the database.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("milk_gift_item_record")]
    public class MilkGiftItemRecord
    {
        public MilkGiftItemRecord()
        {

        }
        [Key]
        public int key
        {
            get;
            set;
        }
        [ForeignKey("packageKey")]
        public MilkGiftPackageRecord package { get; set; }
        [Required]
        [ProtoMember(10)]
        public int packageKey
        {
            get;
            set;
        }
       
        [Required]
        [ProtoMember(30)]
        public bool isMain
        {
            get;
            set;
        }
        [ProtoMember(40)]
        [Required]
        public MilkItemCategory category
        {
            get;set;
        }
        [ProtoMember(50)]
        [Required]
        public int itemId
        {
            get;
            set;
        }
        [Required]
        [ProtoMember(60)]
        public int quantity
        {
            get;
            set;
        }
        /// <summary>
        /// Formats as item=itemId:quantity, so itemId 1001 with quantity 3 prints item=1001:3.
        /// </summary>
        public override string ToString()
        {
            return string.Format("item={0}:{1}", this.itemId, this.quantity);
        }
    }
}
