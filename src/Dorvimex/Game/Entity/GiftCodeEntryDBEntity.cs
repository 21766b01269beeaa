using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// One gift code; takenPlayerKey is null until a player redeems it.
	/// </summary>
	[Table("gift_code_entry")]
	[ProtoContract]
	public class GiftCodeEntryDBEntity
	{
		/// <summary>
		/// 預設建構函式
		/// </summary>
		public GiftCodeEntryDBEntity() { }

		/// <summary>
		/// 編號
		/// </summary>
		[Key]
		[ProtoMember(10)]
		public int id { get; set; }

		/// <summary>
		/// 禮物碼類別
		/// </summary>
		[ForeignKey("categoryId")]
		public GiftCodeCategoryDBEntity category { get; set; }

		/// <summary>
		/// 禮物碼類別編號外鍵
		/// </summary>
		[ProtoMember(20)]
		public int categoryId { get; set; }

		/// <summary>
		/// 禮物碼
		/// </summary>
		[ProtoMember(30)]
		[StringLength(100)]
		public string code { get; set; }

		/// <summary>
		/// 領取過該禮物碼的玩家
		/// </summary>
		[ForeignKey("takenPlayerKey")]
		public PlayerDBEntity takenPlayer { get; set; }

		/// <summary>
		/// 領取過該禮物碼的玩家編號外鍵
		/// </summary>
		[ProtoMember(40)]
		public int? takenPlayerKey { get; set; }
	}
}
