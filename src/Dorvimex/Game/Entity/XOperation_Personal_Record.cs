/*
 * Stores one player's status in one operation, mapped to xo_data_personal and linked by xopBaseKey
 * and playerKey. Only those two keys and the status are protobuf members.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[Table("xo_data_personal")]
	[ProtoContract]
	public class XOperation_Personal_Record
	{
		public XOperation_Personal_Record()
		{
		}

		[Required]
		[Key]
		public Int32 key { get; set; }
		[ForeignKey("xopBaseKey")]
		public XOperationBase xopBase { get; set; }
		[ProtoMember(10)]
		[Required]
		public Int32 xopBaseKey { get; set; }

		[ForeignKey("playerKey")]
		public Dorvimex.Game.Entity.PlayerDBEntity playerData { get; set; }
		[ProtoMember(20)]
		[Required]
		public Int32 playerKey { get; set; }

		[ProtoMember(30)]
		[Required]
		public XOperationStatus status { get; set; }
	}
}
