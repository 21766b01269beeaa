/*
 * Describes a sub-operation record that links an operation (xOp_key) to a subXOPKey, and a manager
 * that indexes these records by operation and then by subXOPKey. The index is rebuilt from m_tbl
 * only when base.Init reports that an init ran, kept in step on each add and delete, and cleared
 * with the base table. On add, the index is updated before the base table. On delete, the record
 * is read from m_tbl before the base removes it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_sub")]
    [ProtoBuf.ProtoContract]
    public class XOperation_Sub : DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// ID returns key, so the base table is keyed by key while the index uses subXOPKey.
        /// </summary>
        public override int ID { get { return key; } }

        /// <summary>
        /// xo_extend_sub_key
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        [Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationBase xOperationBase { get; set; }

        /// <summary>
        /// _xop_key
        /// </summary>
        [ProtoBuf.ProtoMember(15)]
        [Required]
        public int xOp_key { get; set; }

        /// <summary>
        /// operation_extend_timing_sub表中的ID
        /// </summary>
        [Required]
        [ProtoBuf.ProtoMember(20)]
        public int subXOPKey { get; set; }
    }

    /// <summary>
    /// Groups sub-operations by xOp_key. The inner key is subXOPKey, both after init and
    /// after AddDataByID.
    /// </summary>
    public class XOperation_SubManager : DataWithIDManager<XOperation_Sub, int>
    {
        /// <summary>
        /// Two records with the same xOp_key and subXOPKey share one index slot, and the later one
        /// replaces the earlier.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_Sub>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Sub>>();

        public static XOperation_SubManager Instance = new XOperation_SubManager();

        protected override bool Init(bool forceInit = false)
        {
            var doInit = base.Init(forceInit);

            if (doInit)
            {
                // Cleared first so that a forced re-init rebuilds the index from m_tbl alone.
                byOperationTable.Clear();
                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.xOp_key))
                    {
                        byOperationTable.Add(kv.Value.xOp_key, new Dictionary<int, XOperation_Sub>());
                    }
                    byOperationTable[kv.Value.xOp_key][kv.Value.subXOPKey] = kv.Value;
                }
            }
            return doInit;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_Sub value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Sub>());
            }
            // Uses subXOPKey here, so entries added this way are keyed the same as those built
            // on init.
            byOperationTable[value.xOp_key][value.subXOPKey] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            // Only a record still in m_tbl can be removed from the index, since its xOp_key and
            // subXOPKey are read from the stored record.
            if (m_tbl.ContainsKey(id))
            {
                XOperation_Sub obj = m_tbl[id];
                if (byOperationTable.ContainsKey(obj.xOp_key))
                {
                    // Removes by subXOPKey, matching how entries are keyed in the index.
                    byOperationTable[obj.xOp_key].Remove(obj.subXOPKey);
                }
            }
            base.DelDataByID(id);
        }
    }
}
