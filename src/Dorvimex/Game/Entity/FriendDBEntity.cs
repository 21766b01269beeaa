/*
 * Stores one friend link between two player keys in the friend table, together with its
 * AddFriendState. The record is also protobuf-serializable under tags 10 to 40.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[Table("friend")]
	[ProtoContract]
	public class FriendDBEntity
	{
		public FriendDBEntity() { }

		/// <summary>
		/// 主鍵
		/// </summary>
		[Key]
		[ProtoMember(10)]
		public int friendKey { get; set; }

		/// <summary>
		/// 玩家1的Key
		/// </summary>
		[ProtoMember(20)]
		public int player1 { get; set; }

		/// <summary>
		/// 玩家2的Key
		/// </summary>
		[ProtoMember(30)]
		public int player2 { get; set; }

		/// <summary>
		/// 交友狀態
		/// </summary>
		[ProtoMember(40)]
		public AddFriendState state { get; set; }
	}
}
