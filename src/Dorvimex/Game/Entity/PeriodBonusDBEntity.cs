using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 特定期間的玩家獎勵記錄
	/// </summary>
	[Table("period_Bonus")]
	[ProtoContract]
	public class PeriodBonusDBEntity
	{

		#region Public Fields

		/// <summary>
		/// 預設建構函式
		/// </summary>
		public PeriodBonusDBEntity() { }

		#endregion

		#region Public Properties

		/// <summary>
		/// 主鍵
		/// </summary>
		[ProtoMember( 10 )]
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
		/// 獎勵時段編號
		/// </summary>
		[ProtoMember(20)]
		public string periodId { get; set; }

		/// <summary>
		/// 獎勵類型(版號/月卡)
		/// </summary>
		[ProtoMember(25)]
		public int count { get; set; }

		/// <summary>
		/// 當前獲得天數
		/// </summary>
		[ProtoMember(30)]
		public int currentDays { get; set; }

		/// <summary>
		/// 總獲得天數不重置
		/// </summary>
		[ProtoMember(40)]
		public int avalibleDays { get; set; }

		/// <summary>
		/// 是否當天已領取獎勵
		/// </summary>
		[ProtoMember(50)]
		public bool isAquireToday { get; set; }

		/// <summary>
		/// 總共現金取獲得數量
		/// </summary>
		[ProtoMember(60)]
		public int totalGainCount { get; set; }
		#endregion
	}
}
