/*
 * Links an operation to an accumMainId and keeps a second index from the operation key to that
 * row. XOperation_AccumPaymentManager updates byOperationTable alongside its base table in Init,
 * AddDataByID, DelDataByID and clearAllAndSetAsInit. XOperationBase.accumPaymentData uses that
 * index to look rows up by the operation's key.
 */
namespace Dorvimex.Game.XOperation
{
	using System.Xml.Serialization;
	using System.Data.Entity;
	using System.Data.Entity.ModelConfiguration;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Collections.Generic;

	using ProtoBuf;
	using Dorvimex.Core.Data;
	using Dorvimex.Core.DataStructures;
	using Dorvimex.Game.Utilities;
	using Dorvimex.Game.Entity;

	using UnityEngine;

	[ProtoContract]
	[Table("xo_extend_accum_payment")]
	public class XOperation_AccumPayment : DateTimeEventDataWithID<int>
	{
		public XOperation_AccumPayment()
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
		public int accumMainId { get; set; }
	}

    public class XOperation_AccumPaymentManager : DataWithIDManager<XOperation_AccumPayment, int>
    {
	    /// <summary>
	    /// Holds one row per operation: a later row with the same xOp_key replaces the earlier one.
	    /// </summary>
	    public Dictionary<int, XOperation_AccumPayment> byOperationTable = new Dictionary<int, XOperation_AccumPayment>();
		
        public static XOperation_AccumPaymentManager Instance = new XOperation_AccumPaymentManager();

		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if (result)
			{
				byOperationTable.Clear();
				foreach (var item in m_tbl)
				{
					// Rebuilt from m_tbl only when base.Init reports success.
					byOperationTable[item.Value.xOp_key] = item.Value;
				}
			}
			return result;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
			byOperationTable.Clear();
		}

		public override void AddDataByID(XOperation_AccumPayment value, int id)
		{
			byOperationTable[value.xOp_key] = value;
			base.AddDataByID(value, id);
		}

		public override void DelDataByID(int id)
		{
			// The row is read from m_tbl before base.DelDataByID so its xOp_key is known. An id
			// not in m_tbl leaves the index unchanged.
			if (m_tbl.ContainsKey(id))
			{
				XOperation_AccumPayment value = m_tbl[id];
				if (byOperationTable.ContainsKey(value.xOp_key))
				{
					byOperationTable.Remove(value.xOp_key);
				}
			}
			base.DelDataByID(id);
		}
    }
}	
