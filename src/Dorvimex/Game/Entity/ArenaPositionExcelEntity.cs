/*
 * Holds one row of the arena position reward table: a rank band from positionFrom to positionTo
 * and the items it grants daily. CSVData attributes map CSV columns to properties, ProtoMember
 * tags fix the protobuf-net layout, and ArenaPositionExcelManager searches these rows by rank.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class ArenaPositionExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return id;
			}
		}

		[CSVData("id",Translator = "StringToInt")]
		[ProtoMember(10)]
		public int id { get; set; } 

		[CSVData("positionFrom",Translator = "StringToInt")]
		[ProtoMember(20)]
		public int positionFrom { get; set; } 

		[CSVData("positionTo",Translator = "StringToInt")]
		[ProtoMember(30)]
		public int positionTo { get; set; } 
		[CSVData("dailyBonus",Translator ="StringToItemList")]
		[ProtoMember(40)]
		public List<ItemDBEntity> dailyBonus { get; set; }

		/// <summary>
		/// Translator named on dailyBonus: only two-part entries become items (item id, then
		/// quantity). Entries of other lengths and numbers Convert.ToInt32 cannot parse are skipped
		/// silently, and empty text yields an empty list.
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
