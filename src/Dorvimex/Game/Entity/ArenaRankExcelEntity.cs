/*
 * Holds one arena rank level row: picture names, the cumulative exp threshold, item bonuses
 * granted on entering and daily, and a broadcast flag. The row key is level, which lets
 * ArenaRankExcelManager fetch rows with GetDataByID(level), and the display name comes from the
 * localizer with the level as its key.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class ArenaRankExcelEntity : DataWithID<int>
	{
		private static string s_ArenaNameCategory="ArenaNameCategory";

		public override int ID
		{
			get
			{
				return level;
			}
		}

		[CSVData("level", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int level { get; set; } 

		/// <summary>
		/// Looked up on every read in the ArenaNameCategory category, keyed by the level as text.
		/// </summary>
		public string getName
		{
			get
			{
				return  Localizer.GetLocalization(s_ArenaNameCategory, level.ToString(), true);
			}
		}

		[CSVData("picBack")]
		[ProtoMember(20)]
		public string picBack { get; set; } 

		[CSVData("picFront")]
		[ProtoMember(30)]
		public string picFront { get; set; } 

		[CSVData("exp", Translator = "StringToInt")]
		[ProtoMember(40)]
		public int exp { get; set; } 

		[CSVData("enteringBonus",Translator ="StringToItemList")]
		[ProtoMember(50)]
		public List<ItemDBEntity> enteringBonus { get; set; } 
		[CSVData("dailyBonus",Translator ="StringToItemList")]
		[ProtoMember(60)]
		public List<ItemDBEntity> dailyBonus { get; set; } 



		/// <summary>
		/// The CSV column is isBroadcast; the property name differs only in case.
		/// </summary>
		[CSVData("isBroadcast",Translator="StringToTFBool")]
		[ProtoMember(70)]
		public bool isBroadCast{ get; set; } 

		/// <summary>
		/// Translator for both bonus columns: two-part entries become item id and quantity. Other
		/// entries and unparsable numbers are dropped, and empty text gives an empty list.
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
