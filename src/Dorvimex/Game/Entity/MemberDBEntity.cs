/*
 * Maps a member login row in the member table, keyed by memberKey, with machine code, session,
 * source type and account. isQuickLogin travels only in the protobuf message, because NotMapped
 * keeps it out of the database.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[Table("member")]
	[ProtoContract]
	public class MemberDBEntity
	{
		public MemberDBEntity() { }

		[ProtoMember(10)]
		[Key]
		public int memberKey { get; set; }

		[ProtoMember(20)]
		[NotMapped]
		public bool isQuickLogin { get; set; }

		[StringLength(120)]
		[ProtoMember(50)]
		public string machineCode { get; set; }

		[StringLength(200)]
		[ProtoMember(60)]
		public string session { get; set; }

		[ProtoMember(80)]
		[StringLength(50)]
		public string fromType { get; set; }

		[ProtoMember(90)]
		[StringLength(200)]
		public string account { get; set; }
	}
}
