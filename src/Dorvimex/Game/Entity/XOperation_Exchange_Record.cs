/*
 * Counts how many times one player has used one exchange, linked to XOperation_Exchange and
 * PlayerDBEntity through their keys. Only the two keys and the count go over protobuf, and the row
 * key does not.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	[Table("xo_record_exchange")]
	[ProtoContract]
	public class XOperation_Exchange_Record
	{
		public XOperation_Exchange_Record()
		{
		}

		[Required]
		[Key]
		public Int32 key { get; set; }
		[ForeignKey("exchangeKey")]
		public XOperation_Exchange exchange { get; set; }
		[ProtoMember(10)]
		[Required]
		public Int32 exchangeKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity playerData { get; set; }
		[ProtoMember(20)]
		[Required]
		public Int32 playerKey { get; set; }
		[ProtoMember(30)]
		[Required]
		public Int32 currentCount { get; set; }
	}
}
