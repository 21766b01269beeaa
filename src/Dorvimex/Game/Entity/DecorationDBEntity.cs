/*
 * Maps a player's unlocked decoration to the decoration table; its id, unlock type and unlock time
 * are serialized as protobuf fields 10 to 30.
 */
using System;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
	[Table("decoration")]
	public class DecorationDBEntity
	{
		[Key]
		public int decorationKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		[Required]
		public int decorationId { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		[Required]
		public DecorationUnlockType decorationUnlock { get; set; }

		[global::ProtoBuf.ProtoMember(30)]
		[Required]
		public DateTime unlockTime { get; set; }

		/// <summary>
		/// Fetches the decoration definition by decorationId on first read and caches it; a null
		/// result is looked up again next time, and changing decorationId afterwards keeps the old
		/// definition.
		/// </summary>
		public DecorationExcelEntity excelData
		{
			get
			{
				if (this._excelData == null)
				{
					this._excelData = DecorationExcelManager.Instance.GetDataByID(this.decorationId);
				}
				return this._excelData;
			}
		}

		private DecorationExcelEntity _excelData;
	}
}
