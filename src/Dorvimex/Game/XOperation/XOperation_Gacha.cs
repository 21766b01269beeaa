/*
 * Gacha records tie a gacha name to an operation, and their manager indexes them first by
 * operation key and then by record key. Init rebuilds that index from the base table after a
 * successful load. AddDataByID and DelDataByID keep it in step with each single change, and
 * clearAllAndSetAsInit empties it together with the base data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_gacha")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_Gacha :DateTimeEventDataWithID<int>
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
        [global::ProtoBuf.ProtoMember(20), Required]  public int xOp_key { get; set; }
        [global::ProtoBuf.ProtoMember(30), Required, StringLength(500)] public string gachaName { get; set; }
    }

    public class XOperation_GachaManager : DataWithIDManager<XOperation_Gacha, int>
    {
        /// <summary>
        /// byOperationTable[xOp_key] yields every gacha of one operation. Reading an operation key
        /// that was never added throws, as with any Dictionary, so callers need ContainsKey or
        /// TryGetValue.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_Gacha>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Gacha>>();
		public static XOperation_GachaManager Instance = new XOperation_GachaManager();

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
                        byOperationTable.Add(pair.Value.xOp_key, new Dictionary<int, XOperation_Gacha>());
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

		public override void AddDataByID(XOperation_Gacha value, int id)
		{
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Gacha>());
            }
            // A second add with the same xOp_key and key replaces the earlier index entry instead
            // of throwing.
            byOperationTable[value.xOp_key][value.key] = value;
            
			base.AddDataByID(value, id);
		}
		public override void DelDataByID(int id)
		{
			// An id missing from m_tbl skips the index update and is passed straight to the base.
			if(this.m_tbl.ContainsKey(id))
			{
				XOperation_Gacha task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key))
                {
                    byOperationTable[task.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
    }
}
