/*
 * Keeps a per-player counter for one gift id, with count, a running totalCount and the last update
 * time, in the xo_record_Gift_Personal table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[Table("xo_record_Gift_Personal")]
	[ProtoContract]
	public class XOperation_Gift_PersonalRecord
	{
		public XOperation_Gift_PersonalRecord()
		{
		}

		[Key]
		[Required]
		public int key { get; set; }

		[ProtoMember(20)]
		[Required]
		public int giftId { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity playerData { get; set; }
		[ProtoMember(30)]
		[Required]
		public int playerKey { get; set; }

		[ProtoMember(40)]
		[Required]
		public int count { get; set; }
		[ProtoMember(45)]
		[Required]
		public int totalCount { get; set; }

		[ProtoMember(50)]
		[Required]
		public DateTime prevUpdateTime { get; set; }

		/// <summary>
		/// Raises both counters by the same amount, and prevUpdateTime is left for the caller to
		/// set.
		/// </summary>
		public void addCount(Int32 add)
		{
			count += add;
			totalCount += add;
		}
	}
}
