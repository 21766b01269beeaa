/*
 * Item-drop records give a drop ratio that applies, within an operation, to chosen chapters and
 * item ids, and their manager groups them by operation in lists. allowChapters and allowItemId are
 * parsed from their string columns on first read and cached. getRatio checks both lists to decide
 * whether the ratio applies. The manager's lists are rebuilt by Init, appended to by AddDataByID
 * and pruned by DelDataByID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_item_drop")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_ItemDrop : DateTimeEventDataWithID<int>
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
        [global::ProtoBuf.ProtoMember(20), Required, StringLength(500)] public string strAllowChapters { get; set; }
        [NotMapped]
        private List<string> _allowChapters;
        [NotMapped]
        public List<string> allowChapters
        {
            get
            {
                // The cached value stays null if the parse result is not a List<string>, and
                // getRatio treats null as no match.
                if (null == _allowChapters)
                {
                    _allowChapters = StringToStringList(strAllowChapters) as List<string>;
                }
                return _allowChapters;
            }
        }
        [global::ProtoBuf.ProtoMember(30), Required, StringLength(1000)] public string strAllowItemId { get; set; }
        [NotMapped]
        private List<int> _allowItemId;
        [NotMapped]
        public List<int> allowItemId
        {
            get
            {
                if (null == _allowItemId)
                {
                    _allowItemId = StringToIntList(strAllowItemId) as List<int>;
                }
                return _allowItemId;
            }
        }
        [global::ProtoBuf.ProtoMember(40), Required]  public float ratio { get; set; }

        /// <summary>
        /// An empty allow list means no restriction on that axis, and a null list always gives 0.
        /// Example: if allowChapters holds only "1-2" and allowItemId is empty, getRatio("1-2",
        /// 500) returns ratio but getRatio("3-1", 500) returns 0. With both lists empty, every call
        /// returns ratio.
        /// </summary>
        public float getRatio(string campaginChapter, int itemId)
        {
            if(null == allowChapters || null == allowItemId)
            {
                return 0;
            }
            if(allowChapters.Count == 0 || allowChapters.Contains(campaginChapter))
            {
                if(allowItemId.Count == 0 || allowItemId.Contains(itemId))
                {
                    return this.ratio;
                }
            }
            return 0;
        }
    }

    public class XOperation_ItemDropManager : DataWithIDManager<XOperation_ItemDrop, int>
    {
        /// <summary>
        /// Values are lists in insertion order rather than keyed dictionaries, so one operation can
        /// hold several drops and nothing rejects a repeated record.
        /// </summary>
        public Dictionary<int, List<XOperation_ItemDrop>> byOperationTable = new Dictionary<int, List<XOperation_ItemDrop>>();
		public static XOperation_ItemDropManager Instance = new XOperation_ItemDropManager();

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
                        byOperationTable.Add(pair.Value.xOp_key, new List<XOperation_ItemDrop>());
                    }
                    byOperationTable[pair.Value.xOp_key].Add(pair.Value);
				}
			}
			return bInit;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
            byOperationTable.Clear();
		}

		public override void AddDataByID(XOperation_ItemDrop value, int id)
		{
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new List<XOperation_ItemDrop>());
            }
            // The record is appended without a duplicate check, so adding the same record twice
            // leaves two entries and a single DelDataByID removes only one of them.
            byOperationTable[value.xOp_key].Add(value);
			base.AddDataByID(value, id);
		}
		public override void DelDataByID(int id)
		{
			if(this.m_tbl.ContainsKey(id))
			{
				XOperation_ItemDrop task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key))
                {
                    // List.Remove deletes only the first entry equal to task under the default
                    // equality comparer.
                    byOperationTable[task.xOp_key].Remove(task);
				}
			}
			base.DelDataByID(id);
		}
    }
}
