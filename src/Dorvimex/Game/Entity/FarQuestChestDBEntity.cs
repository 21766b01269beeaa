/*
 * Maps a far quest chest of a player to the farquest_chest table, holding a wave count, a rank id
 * and its items. Items are kept as text in chestItemStr and turned into a list through
 * chestItemList. The level and rank definitions are fetched by waveCount and rankId on every read,
 * without caching.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[global::ProtoBuf.ProtoContract]
	[Table("farquest_chest")]
	public class FarQuestChestDBEntity
	{
		[Key]
		public int chestKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

		[ProtoMember(10)]
		public int waveCount { get; set; }

		[ProtoMember(20)]
		public string rankId { get; set; }

		[global::System.ComponentModel.DataAnnotations.StringLength(200)]
		[ProtoMember(30)]
		public string chestItemStr { get; set; }

		/// <summary>
		/// Parses "itemId:quantity" pairs separated by ';', dropping pairs with quantity 0 or less,
		/// so "101:3;205:0" yields only item 101 with quantity 3. Any malformed pair, or a null
		/// string, ends in the catch and the whole list comes back empty.
		/// </summary>
		[NotMapped]
		public List<ItemDBEntity> chestItemList
		{
			get
			{
				if (this.chestItemStr == string.Empty)
				{
					return new List<ItemDBEntity>();
				}
				List<ItemDBEntity> result;
				try
				{
					string[] array = this.chestItemStr.Split(new char[]
					{
						';'
					});
					List<ItemDBEntity> list = new List<ItemDBEntity>();
					foreach (string text in array)
					{
						string[] array3 = text.Split(new char[]
						{
							':'
						});
						int itemId = Convert.ToInt32(array3[0]);
						int quantity = Convert.ToInt32(array3[1]);
						if (quantity > 0)
						{
							list.Add(new ItemDBEntity(itemId, quantity, 0f));
						}
					}
					result = list;
				}
				catch (Exception)
				{
					result = new List<ItemDBEntity>();
				}
				return result;
			}
			set
			{
				// Null or empty input sets the text to null; otherwise items are written back in
				// the same format, such as "101:3;205:1".
				if (value == null || value.Count == 0)
				{
					this.chestItemStr = null;
				}
				else
				{
					this.chestItemStr = value.Select((ItemDBEntity a) => a.itemId.ToString() + ":" + a.quantity).Aggregate((string a, string b) => a + ";" + b);
				}
			}
		}

		public FarQuestLevelExcelEntity getLevelExcelData
		{
			get
			{
				return DataWithIDManager<FarQuestLevelExcelEntity, int>.Instance.GetDataByID(this.waveCount);
			}
		}

		public FarQuestRankExcelEntity getRankExcelData
		{
			get
			{
				return FarQuestRankExcelManager.Instance.GetDataByID(this.rankId);
			}
		}

		public override string ToString()
		{
			return string.Format("Count={0} \nitems={1}", this.waveCount, this.chestItemStr);
		}
	}
}
