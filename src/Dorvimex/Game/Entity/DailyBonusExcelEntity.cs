/*
 * Holds one daily login bonus row identified by year, month and day count, with a normal item, a
 * VIP item gated by requestVIPLevel, and a highlight flag. CSVData attributes map the columns,
 * ProtoMember tags fix the protobuf-net layout, and DailyBonusExcelManager queries these rows by
 * date.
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
	public class DailyBonusExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return id;
			}
		}

		[CSVData("id", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int id { get; set; } 

		[CSVData("year", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int year { get; set; } 

		[CSVData("month", Translator = "StringToInt")]
		[ProtoMember(30)]
		public int month { get; set; } 

		[CSVData("dayCount", Translator = "StringToInt")]
		[ProtoMember(40)]
		public int dayCount { get; set; }

		[CSVData("normalItem", Translator = "StringToItem")]
		[ProtoMember(50)]
		public ItemDBEntity normalItem { get; set; }

		[CSVData("requestVIPLevel", Translator = "StringToInt")]
		[ProtoMember(60)]
		public int requestVIPLevel { get; set; }

		[CSVData("vipItem", Translator = "StringToItem")]
		[ProtoMember(70)]
		public ItemDBEntity vipItem { get; set; }

		[CSVData("isShining", Translator = "StringToTFBool")]
		[ProtoMember(80)]
		public bool isShining { get; set; }

		/// <summary>
		/// Translator for both item columns: empty text gives null, and otherwise the first two
		/// list elements are read as item id and quantity. Unlike the list translators, a missing
		/// or non-numeric element throws here.
		/// </summary>
		public object StringToItem(string str)
		{
			str = str.Replace ("\n", string.Empty);
			str = str.Replace ("\r", string.Empty);

			if (str == string.Empty || str == null)
				return null;


			ItemDBEntity itemDBEntity = new ItemDBEntity ();
			List<string> data = (List<string>)StringToStringList (str);

			itemDBEntity.itemId = Convert.ToInt32 (data[0]);
			itemDBEntity.quantity = Convert.ToInt32 (data[1]);

			return itemDBEntity;
		}
	}
}
