/*
 * Maps one enchant on a hero to the enchant table, linked to the hero through heroKey. The
 * serialized fields are the enchant id, the attribute type it applies to, and two float values,
 * param and addValue.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
	[Table("enchant")]
	public class EnchantDBEntity
	{
		[Key]
		public int enchantKey { get; set; }

		[ForeignKey("heroKey")]
		public HeroDBEntity hero { get; set; }

		[Required]
		public int heroKey { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		[Required]
		public int enchantId { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		[Required]
		public AttributeType type { get; set; }

		[global::ProtoBuf.ProtoMember(30)]
		[Required]
		public float param { get; set; }

		[global::ProtoBuf.ProtoMember(40)]
		[Required]
		public float addValue { get; set; }
	}
}
