/*
 * Maps the system_data table, a keyed row holding a remaining mail count, for storage and
 * protobuf.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("system_data")]
	public class SystemDataDBEntity
	{
		public SystemDataDBEntity()
		{
		}

		[ProtoMember(10)]
		[Required]
		[Key]
		public Int32 key { get; set; }

		[ProtoMember(20)]
		[Required]
		public Int32 remainMails { get; set; }
	}
}
