/*
 * Stores one customer service question in the customer_service table, keyed by id. Each row holds
 * the player's key, the question type and text, a lineId and the time it was logged, and every
 * property is also a protobuf field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("customer_service")]
	public class CustomerServiceDBEntity
	{
		public CustomerServiceDBEntity() { }

		/// <summary>
		/// Key
		/// </summary>
		[Key]
		[ProtoMember(10)]
		public int id { get; set; }

		[ProtoMember(15)]
		public int playerKey { get; set; }

		[ProtoMember(20)]
		[StringLength(100)]
		public string questionType { get; set; }

		/// <summary>
		/// StringLength(400) limits the question text for validation and sets the column width.
		/// </summary>
		[ProtoMember(30)]
		[StringLength(400)]
		public string questionContent { get; set; }

		[StringLength(100)]
		[ProtoMember(40)]
		public string lineId { get; set; }

		[ProtoMember(50)]
		public DateTime logTime { get; set; }

		
	}
}
