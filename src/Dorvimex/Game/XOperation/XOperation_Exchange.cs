/*
 * Holds exchange records that belong to an operation and list the items paid and the items gained
 * as strings, plus a manager that indexes those records by operation. payItems and gainItems are
 * parsed through StringToItemList on first read and then cached. The manager keeps
 * byOperationTable in step with its base table: Init rebuilds it from m_tbl, AddDataByID and
 * DelDataByID update it next to the base call, and clearAllAndSetAsInit empties it along with the
 * base data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_exchange")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_Exchange : DateTimeEventDataWithID<int>
    {
		/// <summary>
		/// The record's own key doubles as its ID, so any lookup or removal by ID in the manager
		/// uses key.
		/// </summary>
		public override int ID
		{
			get
			{
				return key;
			}
		}
        [global::ProtoBuf.ProtoMember(10), Key]   public int key { get; set; }
        [ForeignKey("xOp_key")]
        public XOperationBase xOperationBase { get; set; }
        [global::ProtoBuf.ProtoMember(20), Required]  public int xOp_key { get; set; }
        [global::ProtoBuf.ProtoMember(30), Required, StringLength(300)] public string strName { get; set; }
        [global::ProtoBuf.ProtoMember(40), Required, StringLength(1000)] public string strPayItems { get; set; }
        [NotMapped]
        private List<ItemDBEntity> _payItems;
        [NotMapped]
        public List<ItemDBEntity> payItems
        {
            // The list is parsed once, on first read, so assigning strPayItems after that does not
            // refresh it.
            get
            {
                if(null == _payItems)
                {
                    _payItems = StringToItemList(strPayItems) as List<ItemDBEntity>;
                    _payItems = UtilitiesFunctions.rearrangeItemDBEntityList(_payItems);
                }
                return _payItems;
            }
        }

        [global::ProtoBuf.ProtoMember(50), Required, StringLength(1000)] public string strGainItems { get; set; }
        [NotMapped]
        private List<ItemDBEntity> _gainItems;
        [NotMapped]
        public List<ItemDBEntity> gainItems
        {
            get
            {
                // This uses the same lazy caching as payItems, built from strGainItems, so later
                // changes to that string are not picked up.
                if(null == _gainItems)
                {
                    _gainItems = StringToItemList(strGainItems) as List<ItemDBEntity>;
                    _gainItems = UtilitiesFunctions.rearrangeItemDBEntityList(_gainItems);
				}
				return _gainItems;
			}
		}
        [global::ProtoBuf.ProtoMember(60), Required]  public int allowTimes { get; set; }
        /// <summary>
        /// Line breaks are stripped first, and null or empty input gives an empty list rather than
        /// null. Only entries holding exactly two values become items: the first value is the item
        /// id and the second the quantity. Entries of any other length are skipped, and an entry
        /// that Convert.ToInt32 rejects is dropped by the empty catch. Example: an entry of "1001"
        /// and "5" gives itemId 1001 with quantity 5, while "abc" and "5" adds nothing.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = (str ?? string.Empty).Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            List<ItemDBEntity> tmp = new List<ItemDBEntity>();
            List<StringList> strList = StringToListOfStringList(str) as List<StringList>;
            foreach (StringList itemInfo in strList)
            {
                if (itemInfo.List.Count == 2)
                {
                    try
                    {
                        ItemDBEntity itemEntity = new ItemDBEntity();
                        itemEntity.itemId = System.Convert.ToInt32(itemInfo.List[0]);
                        itemEntity.quantity = System.Convert.ToInt32(itemInfo.List[1]);
                        tmp.Add(itemEntity);
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
            return tmp;
        }
    }

    public class XOperation_ExchangeManager : DataWithIDManager<XOperation_Exchange, int>
    {
        /// <summary>
        /// The outer key is xOp_key and the inner key is the record key, so byOperationTable[op]
        /// gives every exchange of one operation.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_Exchange>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Exchange>>();
		public static XOperation_ExchangeManager Instance = new XOperation_ExchangeManager();

		protected override bool Init(bool forceInit = false)
		{
			bool bInit = base.Init(forceInit);
			if (bInit)
			{
                byOperationTable.Clear();
                // The index is cleared first so that a repeated successful Init does not keep
                // entries from an earlier load.
                foreach (var pair in m_tbl)
                {
                    if(!byOperationTable.ContainsKey(pair.Value.xOp_key))
                    {
                        byOperationTable.Add(pair.Value.xOp_key, new Dictionary<int, XOperation_Exchange>());
                    }
                    byOperationTable[pair.Value.xOp_key][pair.Value.key] = pair.Value;
				}
			}
			return bInit;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
            byOperationTable.Clear();
		}

		public override void AddDataByID(XOperation_Exchange value, int id)
		{
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Exchange>());
            }
            // The index uses value.key, but DelDataByID removes by id, so the two stay consistent
            // only when callers pass id equal to value.key, which is what ID returns.
            byOperationTable[value.xOp_key][value.key] = value;
			base.AddDataByID(value, id);
		}
		public override void DelDataByID(int id)
		{
			if(this.m_tbl.ContainsKey(id))
			{
				// The record is read before the base call so its xOp_key is known. An operation
				// whose last exchange is removed keeps an empty inner dictionary.
				XOperation_Exchange task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key))
                {
                    byOperationTable[task.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
    }
}
