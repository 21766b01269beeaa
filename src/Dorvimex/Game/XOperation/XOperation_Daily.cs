/*
 * Describes one day's bonus within an operation: the item given on a dayCount, plus a
 * doubleVIPLevel. The item comes from stringNormalItem, which StringToItem parses on the first
 * read of normalItem and then caches. XOperation_DailyManager keeps byOperationTable, which maps
 * each operation key to its rows ordered by dayCount. The manager keeps that table in step with
 * its base table through Init, AddDataByID, DelDataByID and clearAllAndSetAsInit.
 * XOperationBase.dailyExtendTable hands out the inner dictionaries directly.
 */
namespace Dorvimex.Game.XOperation
{
	using System;
	using System.Xml.Serialization;
	using System.Data.Entity;
	using System.Data.Entity.ModelConfiguration;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Collections.Generic;
	using ProtoBuf;
	using Dorvimex.Core.Data;
	using Dorvimex.Core.DataStructures;
	using Dorvimex.Game.Entity;

	using UnityEngine;

	[Table("xo_extend_daily")]
	[ProtoContract]
	public class XOperation_Daily : DateTimeEventDataWithID<int>
	{
		[NotMapped]
		private ItemDBEntity _normalItem;
		public XOperation_Daily()
		{
		}

		public override int ID
		{
			get
			{
				return key;
			}
		}

		[ProtoMember(10)]
		[Key]
        public int key { get; set; }

		[ForeignKey("xOp_key")]
		public XOperationBase xOperationBase { get; set; }
		
		[ProtoMember(20)]
		[Required]
		public int xOp_key { get; set; }

		[ProtoMember(30)]
		[Required]
		public int dayCount { get; set; }

		[ProtoMember(40)]
		[Required]
		[StringLength(75)]
		public string stringNormalItem { get; set; }
        [NotMapped]
        public ItemDBEntity normalItem {
            
            get
            {
                // A null or empty string yields a blank ItemDBEntity, which is cached like a
                // parsed one.
                if (_normalItem == null)
                {
                    _normalItem = (ItemDBEntity)StringToItem(stringNormalItem);
                }
                return _normalItem;
            }
        }
        
		[ProtoMember(60)]
		[Required]
		public int doubleVIPLevel { get; set; }

        public object StringToItem(string str)
        {
            // Null counts as empty, and line breaks are removed so a value typed across lines
            // still parses.
            str = (str ?? string.Empty).Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new ItemDBEntity();
            }
            ItemDBEntity localItem = new ItemDBEntity();
            // StringToStringList splits the text, and the first two elements become itemId and
            // quantity. With fewer than two elements the List indexer throws, and Convert.ToInt32
            // throws on a part that is not a number.
            List<string> splitString = (List<string>)StringToStringList(str);
            localItem.itemId = Convert.ToInt32(splitString[0]);
            localItem.quantity = Convert.ToInt32(splitString[1]);
            return localItem;
        }

		public override string ToString()
		{
			// Reading normalItem here parses and caches the item as a side effect.
			return string.Format("[XOperation_Daily: ID={0}, key={1}, xOperationBase={2}, operationId={3}, dayCount={4}, stringNormalItem={5}, normalItem={6}, doubleVIPLevel={7}]", ID, key, xOperationBase, xOp_key, dayCount, stringNormalItem, normalItem, doubleVIPLevel);
		}
	}

    //---------------------------------------------------------------------
    public class XOperation_DailyManager : DataWithIDManager<XOperation_Daily, int>
    {
        /// <summary>
        /// The outer key is xOp_key and the inner key is dayCount. A second row with the same
        /// operation and day replaces the first.
        /// </summary>
        public Dictionary<int, SortedDictionary<int, XOperation_Daily>> byOperationTable = new Dictionary<int, SortedDictionary<int, XOperation_Daily>>();
        
        public static XOperation_DailyManager Instance = new XOperation_DailyManager();

        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if (result)
            {
                // Rebuilt from m_tbl only when base.Init reports success.
                byOperationTable.Clear();
                foreach (var item in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(item.Value.xOp_key))
                    {
                        byOperationTable.Add(item.Value.xOp_key, new SortedDictionary<int, XOperation_Daily>());
                    }
                    byOperationTable[item.Value.xOp_key][item.Value.dayCount] = item.Value;

                }
            }
            return result;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

		public override void AddDataByID(XOperation_Daily value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new SortedDictionary<int, XOperation_Daily>());
            }
            // The row is indexed before base storage. Because dailyExtendTable shares the inner
            // dictionary, a cached XOperationBase sees the new day at once.
            byOperationTable[value.xOp_key][value.dayCount] = value;
            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
				XOperation_Daily value = m_tbl[id];
                if (byOperationTable.ContainsKey(value.xOp_key))
                {
                    // Only the day entry is removed. The operation's inner dictionary stays in
                    // byOperationTable even when it becomes empty.
                    byOperationTable[value.xOp_key].Remove(value.dayCount);
                }
            }
            base.DelDataByID(id);
        }
    }
}	
