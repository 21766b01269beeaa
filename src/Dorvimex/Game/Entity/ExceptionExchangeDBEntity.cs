/*
 * Maps one exchange entry of a player to the exception_exchange table, identified by a main id and
 * a sub id, with a last check time and a bought count. The rule list is stored as one string of
 * entries joined by semicolons and read as a parsed list through gainItemsRule, with a sentinel
 * string standing for an empty list. The main and sub definitions are looked up on first use and
 * cached.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dorvimex.Game.Entity
{
	[global::System.ComponentModel.DataAnnotations.Schema.Table("exception_exchange")]
	[global::ProtoBuf.ProtoContract]
	public class ExceptionExchangeDBEntity
	{
		[global::System.ComponentModel.DataAnnotations.Key]
		public int key { get; set; }

		[global::System.ComponentModel.DataAnnotations.Schema.ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

		public int playerKey { get; set; }

		[global::ProtoBuf.ProtoMember(10)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int mainId { get; set; }

		[global::ProtoBuf.ProtoMember(20)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int subId { get; set; }

		[global::ProtoBuf.ProtoMember(30)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public DateTime lastCheckTime { get; set; }

		/// <summary>
		/// Backing text for gainItemsRule, at most 1000 characters; the text of each entry comes
		/// from ExceptionExchangeItemEntry.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.StringLength(1000)]
		[global::System.ComponentModel.DataAnnotations.Required]
		[global::ProtoBuf.ProtoMember(40)]
		public string strGainItemsRule { get; set; }

		/// <summary>
		/// Parses on every read, so edits to the returned list are lost unless the list is assigned
		/// back. The sentinel gives an empty list; otherwise each ';' segment, empty ones included,
		/// becomes one entry through getFromString.
		/// </summary>
		[global::System.ComponentModel.DataAnnotations.Schema.NotMapped]
		public List<ExceptionExchangeItemEntry> gainItemsRule
		{
			get
			{
				if (this.strGainItemsRule == GameDefinitions.Instance.DATABASE_EMPTY_STRING)
				{
					return new List<ExceptionExchangeItemEntry>();
				}
				List<ExceptionExchangeItemEntry> list = new List<ExceptionExchangeItemEntry>();
				foreach (string text in this.strGainItemsRule.Split(new char[]{';'}))
				{
					ExceptionExchangeItemEntry exceptionExchangeItemEntry = new ExceptionExchangeItemEntry();
					exceptionExchangeItemEntry.getFromString(text);
					list.Add(exceptionExchangeItemEntry);
				}
				return list;
			}
			set
			{
				// Null or empty lists store the sentinel rather than an empty string; otherwise
				// entry texts are joined, so two entries with texts A and B give "A;B".
				if (value == null || value.Count == 0)
				{
					this.strGainItemsRule = GameDefinitions.Instance.DATABASE_EMPTY_STRING;
				}
				else
				{
					this.strGainItemsRule = value.Select((ExceptionExchangeItemEntry a) => a.ToString()).Aggregate((string a, string b) => a + ";" + b);
				}
			}
		}

		[global::ProtoBuf.ProtoMember(50)]
		[global::System.ComponentModel.DataAnnotations.Required]
		public int alreadyBuyCount { get; set; }

		/// <summary>
		/// Cached after the first non-null lookup by mainId; changing mainId later keeps the old
		/// definition.
		/// </summary>
		public ExceptionExchangeExcelEntity excelData
		{
			get
			{
				if (this._excelData == null)
				{
					this._excelData = DataWithIDManager<ExceptionExchangeExcelEntity, int>.Instance.GetDataByID(this.mainId);
				}
				return this._excelData;
			}
		}

		/// <summary>
		/// Looked up by the main and sub id pair and cached the same way as excelData.
		/// </summary>
		public ExceptionExchangeSubExcelEntity subData
		{
			get
			{
				if (this._subData == null)
				{
					this._subData = ExceptionExchangeSubExcelManager.Instance.getByMainSubId(this.mainId, this.subId);
				}
				return this._subData;
			}
		}

		/// <summary>
		/// Splits the string into groups with DataBase.StringToListOfStringList after removing
		/// newlines. Only groups with exactly two values are used, read as item id then quantity,
		/// and a group whose values do not convert to int is skipped without error. Null or empty
		/// input gives an empty list, and every return value is a List&lt;ItemDBEntity&gt; typed as
		/// object.
		/// </summary>
		public object StringToItemList(string str)
		{
			if (str == null)
			{
				return new List<ItemDBEntity>();
			}
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null)
			{
				return new List<ItemDBEntity>();
			}
			DataBase dataBase = new DataBase();
			List<ItemDBEntity> list = new List<ItemDBEntity>();
			foreach (StringList stringList in (List<StringList>)dataBase.StringToListOfStringList(str))
			{
				if (stringList.List.Count == 2)
				{
					try
					{
						list.Add(new ItemDBEntity
						{
							itemId = Convert.ToInt32(stringList.List[0]),
							quantity = Convert.ToInt32(stringList.List[1])
						});
					}
					catch (Exception)
					{
					}
				}
			}
			return list;
		}

		private ExceptionExchangeExcelEntity _excelData;

		private ExceptionExchangeSubExcelEntity _subData;
	}
}
