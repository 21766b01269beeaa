using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 玩家歷史資料
	/// </summary>
	[ProtoContract]
	[Table("player_history")]
	public class PlayerHistoryDBEntity
	{
		/// <summary>
		/// 預設建構函式
		/// </summary>
		public PlayerHistoryDBEntity() { }

		/// <summary>
		/// 主鍵
		/// </summary>
		[Key]
		public int key { get; set; }

        /// <summary>
        /// 玩家外鍵資料
        /// </summary>
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

		/// <summary>
		/// 玩家鍵值
		/// </summary>
		public int playerKey { get; set; }

		/// <summary>
		/// 歷史類型
		/// </summary>
		[Required]
		[ProtoMember(10)]
		public PlayerHistroyType historyType { get; set; }

		/// <summary>
		/// 參數編號
		/// </summary>
		[ProtoMember(20)]
		[Required]
		public int paramId { get; set; }

		/// <summary>
		/// 數量
		/// </summary>
		[ProtoMember(30)]
		[Required]
		public float quantity { get; set; }
	}
}
