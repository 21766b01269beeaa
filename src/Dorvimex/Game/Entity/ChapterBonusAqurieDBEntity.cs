/*
 * Maps a player's chapter bonus row to the chapter_bonus table, with the bonus id, the isAqurie
 * flag, the chapter id and the stars it requires. Only chapterBonusId and isAqurie are protobuf
 * fields.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
	[Table("chapter_bonus")]
	public class ChapterBonusAqurieDBEntity
	{
		[Key]
		public int chapterBonusKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		[Required]
		public int chapterBonusId { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		[Required]
		public bool isAqurie { get; set; }

		[Required]
		public string chapterId { get; set; }

		[Required]
		public int requireStars { get; set; }

		/// <summary>
		/// Fetches the bonus definition by chapterBonusId on first read and caches it; a null
		/// result is looked up again next time, and changing chapterBonusId afterwards keeps the
		/// old definition.
		/// </summary>
		public ChapterBonusExcelEntity bonusExcel
		{
			get
			{
				if (this._bonusExcel == null)
				{
					this._bonusExcel = ChapterBonusExcelManager.Instance.GetDataByID(this.chapterBonusId);
				}
				return this._bonusExcel;
			}
		}

		private ChapterBonusExcelEntity _bonusExcel;
	}
}
