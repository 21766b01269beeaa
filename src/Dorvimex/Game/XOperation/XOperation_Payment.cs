/*
 * Payment records carry a day count, a diamond requirement and a bonus-item string for an
 * operation, and their manager indexes them per operation in day order. bonusItems is parsed from
 * strBonusItems on first read and cached. The index is keyed by xOp_key and then by dayCount in a
 * SortedDictionary, so walking one operation's entries visits days in ascending order. Init,
 * AddDataByID, DelDataByID and clearAllAndSetAsInit keep that index in step with the base table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_payment")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_Payment : DateTimeEventDataWithID<int>
    {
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
        [global::ProtoBuf.ProtoMember(15), Required]  public int xOp_key { get; set; }
        [global::ProtoBuf.ProtoMember(20), Required]  public int dayCount { get; set; }
        [global::ProtoBuf.ProtoMember(30), Required]  public int requireDiamond { get; set; }
        [global::ProtoBuf.ProtoMember(40), Required, StringLength(1000)] public string strBonusItems { get; set; }
        [NotMapped]
        public List<ItemDBEntity> _bonusItems;
        [NotMapped]
        public List<ItemDBEntity> bonusItems
        {
            get
            {
                // The list is cached after first read. Unlike the exchange lists, it is not passed
                // through rearrangeItemDBEntityList, so items keep their parse order.
                if(null == _bonusItems)
                {
                    _bonusItems = StringToItemList(strBonusItems) as List<ItemDBEntity>;
                }
                return _bonusItems;
            }
        }

        /// <summary>
        /// Line breaks are stripped, and null or empty input returns an empty list. One
        /// ItemDBEntity is built for each two-value entry, with the item id first and the quantity
        /// second. Entries of other lengths, or whose values Convert.ToInt32 rejects, are skipped.
        /// Example: entries "2001","3" and "x","1" yield a single item, 2001 with quantity 3.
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

    public class XOperation_PaymentManager : DataWithIDManager<XOperation_Payment, int>
    {
        /// <summary>
        /// The inner SortedDictionary is keyed by dayCount, not by record key, so two records of
        /// one operation with the same dayCount cannot both be indexed.
        /// </summary>
        public Dictionary<int, SortedDictionary<int, XOperation_Payment>> byOperationTable = new Dictionary<int, SortedDictionary<int, XOperation_Payment>>();
		public static XOperation_PaymentManager Instance = new XOperation_PaymentManager();

		protected override bool Init(bool forceInit = false)
		{
			bool bInit = base.Init(forceInit);
			if (bInit)
			{
                byOperationTable.Clear();
                foreach (var pair in m_tbl)
                {
                    if(!byOperationTable.ContainsKey(pair.Value.xOp_key))
                    {
                        byOperationTable.Add(pair.Value.xOp_key, new SortedDictionary<int, XOperation_Payment>());
                    }
                    // Example: records with dayCount 7, 1 and 3 enumerate as 1, 3, 7, whatever
                    // order they were loaded in.
                    byOperationTable[pair.Value.xOp_key][pair.Value.dayCount] = pair.Value;
				}
			}
			return bInit;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
            byOperationTable.Clear();
		}

		public override void AddDataByID(XOperation_Payment value, int id)
		{
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new SortedDictionary<int, XOperation_Payment>());
            }
            // A later record with the same operation and dayCount replaces the earlier one in the
            // index.
            byOperationTable[value.xOp_key][value.dayCount] = value;
            
			base.AddDataByID(value, id);
		}
		public override void DelDataByID(int id)
		{
			if(this.m_tbl.ContainsKey(id))
			{
				XOperation_Payment task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key))
                {
                    // Removal goes by dayCount, so it drops whichever record currently sits at
                    // that day for the operation, even if a different record replaced the one
                    // being deleted.
                    byOperationTable[task.xOp_key].Remove(task.dayCount);
				}
			}
			base.DelDataByID(id);
		}
    }
}
