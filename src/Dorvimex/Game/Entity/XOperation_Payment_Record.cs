/*
 * Holds one player's progress in a payment operation, linked to XOperationBase by paymentBaseKey.
 * It records days counted, the amount paid today and whether the bonus was taken. The row key is
 * not a protobuf member.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("xo_record_payment")]
	public class XOperation_Payment_Record
	{
		public XOperation_Payment_Record()
		{
		}

		[Required]
		[Key]
		public Int32 key { get; set; }
		[ForeignKey("paymentBaseKey")]
		public XOperationBase paymentBase { get; set; }
		[ProtoMember(10)]
		[Required]
		public Int32 paymentBaseKey { get; set; }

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
		public Int32 todayPaymentValue { get; set; }
		[ProtoMember(50)]
		[Required]
		public Boolean isBonusGet { get; set; }
	}
}
