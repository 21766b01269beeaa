/*
 * Tracks one player's progress in a daily sign-in operation, linked to its XOperationBase by
 * dailyBaseKey, counting days reached and whether today is signed in. The row key has no
 * ProtoMember, so it stays out of protobuf messages.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("xo_record_daily")]
	public class XOperation_Daily_Record
	{
		public XOperation_Daily_Record()
		{
		}

		[Required]
		[Key]
		public Int32 key { get; set; }
		[ForeignKey("dailyBaseKey")]
		public XOperationBase dailyBase { get; set; }
		[ProtoMember(10)]
		[Required]
		public Int32 dailyBaseKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity playerData { get; set; }
		[ProtoMember(20)]
		[Required]
		public Int32 playerKey { get; set; }

		
		[ProtoMember(30)]
		[Required]
		public Int32 currentDays { get; set; }
		[ProtoMember(40)]
		[Required]
		public Boolean isTodaySignIn { get; set; }
	}

}
