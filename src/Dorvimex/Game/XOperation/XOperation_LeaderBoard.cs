/*
 * Leaderboard records link an operation to a leaderboard id, a last update time and a final flag,
 * and their manager maps each operation key to a single record. Init rebuilds that map from m_tbl
 * and AddDataByID overwrites the entry for the record's operation. DelDataByID removes the entry
 * only when it still points at the record being deleted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_leaderboard")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_LeaderBoard : DateTimeEventDataWithID<int>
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
        [global::ProtoBuf.ProtoMember(30), Required]  public int leaderBoardId { get; set; }
        [global::ProtoBuf.ProtoMember(40), Required]  public System.DateTime lastUpdateTime { get; set; }
        [global::ProtoBuf.ProtoMember(50), Required]  public bool isFinal { get; set; }
    }

    public class XOperation_LeaderBoardManager : DataWithIDManager<XOperation_LeaderBoard, int>
    {
        /// <summary>
        /// This holds one record per operation. When several records share an xOp_key, the last one
        /// written wins, and in Init that depends on the order in which m_tbl is enumerated.
        /// </summary>
        public Dictionary<int, XOperation_LeaderBoard> byOperationTable = new Dictionary<int, XOperation_LeaderBoard>();
        public static XOperation_LeaderBoardManager Instance = new XOperation_LeaderBoardManager();

        protected override bool Init(bool forceInit = false)
        {
            bool bInit = base.Init(forceInit);
            if (bInit)
            {
                byOperationTable.Clear();
                foreach (var pair in m_tbl)
                {
                    byOperationTable[pair.Value.xOp_key] = pair.Value;
                }
            }
            return bInit;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_LeaderBoard value, int id)
        {
            // This overwrites any record already mapped to the same operation, and the earlier one
            // is then reachable only through the base table by ID.
            byOperationTable[value.xOp_key] = value;
            base.AddDataByID(value, id);
        }
        public override void DelDataByID(int id)
        {
            if (this.m_tbl.ContainsKey(id))
            {
                // The ID comparison covers the case where a later add for the same operation
                // replaced this record; removing without it would unmap the replacement.
                XOperation_LeaderBoard task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key) && byOperationTable[task.xOp_key].ID == id)
                {
                    // Removes the event entry only when it still holds the record being
                    // deleted.
                    byOperationTable.Remove(task.xOp_key);
                }
            }
            base.DelDataByID(id);
        }
    }
}
