/*
 * Keeps a per-server counter for one gift id, linked to ServerDBEntity by serverKey, with count, a
 * running totalCount and the last update time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	[Table("xo_record_Gift_Server")]
	[ProtoContract]
	public class XOperation_Gift_ServerRecord
	{
		public XOperation_Gift_ServerRecord()
		{
		}

		[Key]
		[Required]
		public int key { get; set; }

		[ProtoMember(20)]
		[Required]
		public int giftId { get; set; }

		[ForeignKey("serverKey")]
		public ServerDBEntity serverData { get; set; }
		[ProtoMember(30)]
		[Required]
		public int serverKey { get; set; }

		[ProtoMember(40)]
		[Required]
		public int count { get; set; }
		[Required]
		[ProtoMember(45)]
		public int totalCount { get; set; }

		[ProtoMember(50)]
		[Required]
		public DateTime prevUpdateTime { get; set; }

		/// <summary>
		/// Raises both counters by the same amount, and prevUpdateTime is not touched here.
		/// </summary>
		public void addCount(Int32 add)
		{
			count += add;
			totalCount += add;
		}
	}
}
