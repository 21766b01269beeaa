/*
 * Maps one automatic reward record, keyed by rewardKey, to the auto_reward table and lets
 * protobuf-net serialize it. The ProtoMember numbers 10 to 50 fix each property's wire tag, so
 * renumbering them breaks reading of data that was serialized earlier.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("auto_reward")]
	public class AutoRewardDBEntity
	{
		public AutoRewardDBEntity() { }

		/// <summary>
		/// 獎勵編號(主鍵)
		/// </summary>
		[Key]
		[ProtoMember(10)]
		public int rewardKey { get; set; }


		/// <summary>
		/// 獲得來源的代碼，玩家機碼[MachineCode]
		/// </summary>
		[ProtoMember(20)]
		public string machineCode { get; set; }

		/// <summary>
		/// 獎勵數量
		/// </summary>
		[ProtoMember(30)]
		public int amount { get; set; }

		/// <summary>
		/// 單倍獎勵的總額
		/// </summary>
		[ProtoMember(40)]
		public int normalRewardCount { get; set; }

		/// <summary>
		/// 目前已經獲得的總共數量
		/// </summary>
		[ProtoMember(50)]
		public int alreadyGotAmount { get; set; }
	}

}
