/*
 * Defines the gift row linking an operation key xOp_key to a giftId, and a manager that keeps a
 * secondary index from operation key to that operation's gifts, keyed by gift key. Init,
 * AddDataByID, DelDataByID and clearAllAndSetAsInit each update this index alongside the base
 * table, so lookups by operation key, such as those made when building snapshots, stay in step
 * with the loaded rows.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_gift")]
    [ProtoContract]
    public class XOperation_Gift : DateTimeEventDataWithID<int>
    {
        [System.ComponentModel.DataAnnotations.Key]
        [ProtoMember(10)]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationBase xOperationBase { get; set; }
        [ProtoMember(20)]
        [Required]
        public int xOp_key { get; set; }

        [ProtoMember(30)]
        [Required]
        public int giftId { get; set; }

        public XOperation_Gift()
            : base()
        {

        }

        public override int ID
        {
            get { return key; }
        }
    }

    public class XOperation_GiftManager : DataWithIDManager<XOperation_Gift, int>
    {
        public Dictionary<int, Dictionary<int,XOperation_Gift>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Gift>>();
        public static XOperation_GiftManager Instance = new XOperation_GiftManager();

        /// <summary>
        /// The index is rebuilt from m_tbl only when the base load reports a change; an unchanged
        /// load keeps the current index as it is.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool isChange = base.Init(forceInit);
            if (isChange)
            {
                byOperationTable.Clear();

                foreach (var gift in this.m_tbl)
                {
                    if (!byOperationTable.ContainsKey(gift.Value.xOp_key))
                    {
                        byOperationTable.Add(gift.Value.xOp_key, new Dictionary<int, XOperation_Gift>());
                    }
                    byOperationTable[gift.Value.xOp_key][gift.Value.key] = gift.Value;
                }
            }
            return isChange;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        /// <summary>
        /// The index entry is written before the base add, stored under value.key inside the
        /// dictionary for value.xOp_key.
        /// </summary>
        public override void AddDataByID(XOperation_Gift value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Gift>());
            }
            byOperationTable[value.xOp_key][value.key] = value;
            base.AddDataByID(value, id);
        }

        /// <summary>
        /// The row is read before the base removal so that its xOp_key is still known. The
        /// operation's inner dictionary stays in place even after its last gift is removed.
        /// </summary>
        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                var xopGift = m_tbl[id];
                if (byOperationTable.ContainsKey(xopGift.xOp_key))
                {
                    byOperationTable[xopGift.xOp_key].Remove(id);
                }
            }
            base.DelDataByID(id);
        }
    }

}
