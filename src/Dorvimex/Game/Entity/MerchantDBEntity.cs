/*
 * Holds one player's merchant shop state: which merchant definition it uses, when it was last
 * updated, how often it was refreshed and the item slots on sale. Setting merchantId clears a
 * cached MerchantExcelEntity, which excelEntity then reloads lazily from DataWithIDManager by that
 * id; getRefreshCostItem uses that definition to price a refresh from refreshCount. itemTable is
 * serialized but [NotMapped], so a database load of this row does not fill it.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
namespace Dorvimex.Game.Entity
{
	[Table ("merchant")]
	[ProtoContract]
	public class MerchantDBEntity
	{
		[Key]
		public int merchantKey
		{
			get;
			set;
		}

		[ForeignKey("playerKey")]
		public PlayerDBEntity player {
			get;
			set;
		}

		public int playerKey {
			get;
			set;
		}

		private MerchantExcelEntity _excelEntity = null;
		/// <summary>
		/// [NotMapped] sits on the private backing field; the stored column is the merchantId
		/// property that wraps it.
		/// </summary>
		[NotMapped]
		private String _merchantId = string.Empty;
		[Required]
		[StringLength(50)]
		[ProtoMember(10)]
		public string merchantId {
			get{ return this._merchantId;}
			set
			{ 
				this._merchantId = value;
				// Dropping the cache here keeps excelEntity from returning the previous id's
				// definition after merchantId changes.
				this._excelEntity = null;
			}
		}
		[ProtoMember(20)]
		public System.DateTime latestUpdateTime
		{
			get;
			set;
		}
		[ProtoMember(30)]
		public int refreshCount
		{
			get;
			set;
		}
		[NotMapped]
		[ProtoMember(40)]
		public Dictionary<int, MerchantItemDBEntity> itemTable = new Dictionary<int, MerchantItemDBEntity> ();
		[NotMapped]
		public MerchantExcelEntity excelEntity {
			get{ 
				// A null lookup result is not remembered, so an unknown id is looked up again on
				// every read.
				if (this._excelEntity == null) {
					this._excelEntity = Dorvimex.Core.Data.DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(this._merchantId);
				}
				return this._excelEntity;}
		}
        [NotMapped]
        public ItemDBEntity getRefreshCostItem
        {
            get {
                // The price comes from GetRefreshPrice with the current count, so the first
                // refresh, at refreshCount 0, is priced by GetRefreshPrice(0); a negative count
                // yields null instead of an item.
                if (this.refreshCount>=0)
                {
                    ItemDBEntity item = new ItemDBEntity();
                    item.itemId = this.excelEntity.refreshCurrency;
                    item.quantity = this.excelEntity.GetRefreshPrice(this.refreshCount);
                    return item;
                }
                return null;
            }
        }
    }
}
