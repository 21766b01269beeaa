/*
 * Holds one bonus row tied to a dungeon id: a wave range and the items it grants.
 * GDBonusExcelManager filters rows by dungeonId and compares waves against waveRange, treating
 * both ends as inclusive. CSVData attributes map the columns and ProtoMember tags fix the
 * protobuf-net layout.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class GDBonusExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return id;
			}
		}

		[ProtoMember(10)]
		[CSVData("id", Translator = "StringToInt")]
		public int id { get; set; }

		[CSVData("dungeonId")]
		[ProtoMember(15)]
		public string dungeonId { get; set; }

		[ProtoMember(20)]
		[CSVData("waveRange", Translator = "StringToIntRange")]
		public IntRange waveRange { get; set; }

		[ProtoMember(30)]
		[CSVData("bonusItems", Translator = "StringToItemList")]
		public List<ItemDBEntity> bonusItems{ get; set; }

		/// <summary>
		/// Translator named on bonusItems: two-part entries become item id and quantity. Other
		/// entries and unparsable numbers are dropped silently, and empty text gives an empty list.
		/// </summary>
		public object StringToItemList(string str)
		{
			str = str.Replace ("\n", string.Empty);
			str = str.Replace ("\r", string.Empty);

			if (str == string.Empty || str == null)
				return new List<ItemDBEntity> ();
			List<ItemDBEntity> result = new List<ItemDBEntity> ();
			List<StringList> data = (List<StringList>) StringToListOfStringList (str);
			foreach (var item in data) {
				if (item.List.Count == 2) {
					try
					{
						ItemDBEntity itemDBEntity = new ItemDBEntity ();
						itemDBEntity.itemId = Convert.ToInt32 (item.List [0]);
						itemDBEntity.quantity = Convert.ToInt32 (item.List [1]);

						result.Add (itemDBEntity);
					}
					catch (Exception)
					{
					}
				}
			}

			return result;
		}
	}
}
