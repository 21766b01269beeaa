/*
 * Describes guild merchant rows keyed by a string id. Each row carries a localized type name, an
 * item list, a price item, the guild experience gained, and a guild level constraint. CSV columns
 * are converted by named translators, including StringToItem defined here for the itemPrice
 * column.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class GuildMerchantExcelEntity :DateTimeEventDataWithID<string>
	{
		public override string ID 
		{
			get
			{
				return id;
			}
		}

		[CSVData("id")]
		[ProtoMember (10)]
		public string id{ get; set; }

		[CSVData("merchantType",Translator = "StringToEnumObject",EnumType = typeof(GuildMerchantType))]
		[ProtoMember (20)]
		public GuildMerchantType merchantType { get; set; }

		/// <summary>
		/// Localization category that is queried with the merchant type's enum name as the key.
		/// </summary>
		private static string s_GuildMerchantTypeNameCategory = "GuildMerchantTypeNameCategory";
		public string getName
		{
			get
			{
				return Localizer.GetLocalization(s_GuildMerchantTypeNameCategory, merchantType.ToString(), true);
			}
		}

		[CSVData("itemDisplayId",Translator = "StringToInt")]
		[ProtoMember (30)]
		public int itemDisplayId {get; set;}

		[ProtoMember (40)]
		[CSVData("itemList",Translator = "StringToListOfStringList")]
		public List<StringList> listOfStringList;
		/// <summary>
		/// Builds a new list on every read. In each inner string list, index 0 is the item id and
		/// index 1 the quantity, and the third ItemDBEntity argument is fixed at 0f. A non-numeric
		/// entry makes int.Parse throw.
		/// </summary>
		public List<ItemDBEntity> itemList
		{
			get
			{
				List<ItemDBEntity> itemList = new List<ItemDBEntity> ();
				foreach (var innerList in listOfStringList)
				{
					ItemDBEntity item = new ItemDBEntity (int.Parse (innerList.List [0]), int.Parse (innerList.List [1]), 0f);
					itemList.Add (item);
				}
				return itemList;
			}
		}

		[CSVData("itemPrice",Translator = "StringToItem")]
		[ProtoMember (50)]
		public ItemDBEntity itemPrice {get; set;}

		[CSVData("gainGuildExp",Translator = "StringToInt")]
		[ProtoMember (60)]
		public int gainGuildExp {get; set;}

		[CSVData("aquireTime",Translator = "StringToInt")]
		[ProtoMember (70)]
		public int aquireTime {get; set;}

		[CSVData("guildLevelConstraint",Translator = "StringToInt")]
		[ProtoMember (80)]
		public int guildLevelConstraint {get; set;}

		[CSVData("isBroadcast",Translator = "StringToTFBool")]
		[ProtoMember (90)]
		public bool isBroadcast {get; set;}

		/// <summary>
		/// Translator named by the itemPrice column. It strips line breaks and returns null for
		/// null or empty text. Otherwise it reads the first two entries from StringToStringList as
		/// the item id and quantity.
		/// </summary>
		public object StringToItem(string str)
		{
			if (str == null)
			{
				return null;
			}
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null)
			{
				return null;
			}
			ItemDBEntity itemEntity = new ItemDBEntity ();
			List<string> jsonList = (List<string>)StringToStringList (str);
			itemEntity.itemId = System.Convert.ToInt32 (jsonList [0]);
			itemEntity.quantity = System.Convert.ToInt32 (jsonList [1]);
			return itemEntity;
		}
	}

	public class GuildMerchantExcelManager : DataWithIDManager<GuildMerchantExcelEntity, string>
	{
	}
}
