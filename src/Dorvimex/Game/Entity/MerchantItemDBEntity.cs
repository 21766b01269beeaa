/*
 * Maps one slot of a merchant's stock: its position, the item and quantity sold, the item and
 * quantity charged, a sold-out flag and a slot type id, tied to its MerchantDBEntity through
 * merchantKey. soldItem and priceItem wrap each id and quantity pair in a new ItemDBEntity on
 * every read, and itemTypeExcel fetches the slot type definition from DataWithIDManager by
 * itemTypeId.
 */
using System;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table ("merchant_item")]
	public class MerchantItemDBEntity
	{
        public MerchantItemDBEntity() { }
		[Key]
		public int merchantItemKey
		{
			get;
			set;
		}
		
		[ForeignKey("merchantKey")]
		public MerchantDBEntity merchant {
			get;
			set;
		}

		public int merchantKey {
			get;
			set;
		}
		[ProtoMember(10)]
		public int pos
		{
			get;
			set;
		}
		[ProtoMember(20)]
		public int soldItemId
		{
			get;
			set;
		}
		[ProtoMember(30)]
		public int soldItemQuantity
		{
			get;
			set;
		}
		[ProtoMember(40)]
		public int priceItemId
		{
			get;
			set;
		}
		[ProtoMember(50)]
		public int priceItemQuantity
		{
			get;
			set;
		}
		[ProtoMember(60)]
		public bool isSoldOut
		{
			get;
			set;
		}
        [ProtoMember(70)]
        public int itemTypeId
        {
            get; set;
        }
        public MerchantItemTypeExcelEntity itemTypeExcel
        {
            get
            {
                // Nothing is cached, unlike MerchantDBEntity.excelEntity, so each read repeats the
                // lookup.
                return DataWithIDManager<MerchantItemTypeExcelEntity, System.Int32>.Instance.GetDataByID(this.itemTypeId);
            }
        }
        public ItemDBEntity soldItem
        {
            get {
                // A fresh object per call, so changing the returned item leaves soldItemId and
                // soldItemQuantity untouched.
                ItemDBEntity item = new ItemDBEntity();
                item.itemId = this.soldItemId;
                item.quantity = this.soldItemQuantity;
                return item;
            }
        }
        public ItemDBEntity priceItem
        {
            get
            {
                // Likewise a fresh copy; edits to it do not reach priceItemId or
                // priceItemQuantity.
                ItemDBEntity item = new ItemDBEntity();
                item.itemId = this.priceItemId;
                item.quantity = this.priceItemQuantity;
                return item;
            }
        }
	}
}
