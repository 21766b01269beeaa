/*
 * Mission records tie an operation to a mission id and resolve the mission's table entry through
 * MissionExcelManager on demand. Their manager indexes them first by operation key and then by
 * record key. Init rebuilds the index, AddDataByID and DelDataByID update it, and
 * clearAllAndSetAsInit clears it with the base data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;


namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_mission")]
    [global::ProtoBuf.ProtoContract]
    public class XOperation_Mission : DateTimeEventDataWithID<int>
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
        [global::ProtoBuf.ProtoMember(20), Required]  public int missionId { get; set; }
        private MissionExcelEntity _missionExcel;
        public MissionExcelEntity missionExcel
        {
            get
            {
                // A null lookup result is not cached, so each read retries until
                // MissionExcelManager returns an entry. Once an entry is cached, later changes to
                // missionId are not reflected.
                if(null == _missionExcel)
                {
                    _missionExcel = MissionExcelManager.Instance.GetDataByID(missionId);
                }
                return _missionExcel;
            }
        }
    }

    public class XOperation_MissionManager : DataWithIDManager<XOperation_Mission, int>
    {
        /// <summary>
        /// Maps xOp_key to that operation's missions, keyed by record key.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_Mission>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Mission>>();
		public static XOperation_MissionManager Instance = new XOperation_MissionManager();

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
                        byOperationTable.Add(pair.Value.xOp_key, new Dictionary<int, XOperation_Mission>());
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

		public override void AddDataByID(XOperation_Mission value, int id)
		{
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Mission>());
            }
            // A record with the same key replaces the earlier one. The inner key here is value.key
            // while removal uses id, so they match only when id equals key.
            byOperationTable[value.xOp_key][value.key] = value;

            base.AddDataByID(value, id);
		}

		public override void DelDataByID(int id)
		{
			if(this.m_tbl.ContainsKey(id))
			{
				XOperation_Mission task = this.m_tbl[id];
                if (byOperationTable.ContainsKey(task.xOp_key))
                {
                    // The record is looked up before the base call so its xOp_key is still
                    // readable. The inner dictionary stays in place even when it becomes empty.
                    byOperationTable[task.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
    }
}
