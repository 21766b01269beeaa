/*
 * Holds one step of a guardian chest group: the mission requirement a player must meet (type,
 * parameters, count), the items granted and a gainItemRatio float range.
 * GuardianChestSubExcelManager indexes steps by groupId and subId, and
 * GuardianChestGroupExcelEntity walks them in subId order.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class GuardianChestSubExcelEntity : DataWithID<string>
	{
		/// <summary>
		/// Composite key, for example group 3 step 2 gives "3_2"; each groupId and subId pair must
		/// be unique.
		/// </summary>
		public override string ID
		{
			get
			{
				return groupId + "_" + subId;
			}
		}

		[CSVData("groupId", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int groupId { get; set; } 

		[CSVData("subId", Translator = "StringToInt")]
		[ProtoMember(20)]
		public int subId { get; set; } 

		[CSVData("missionRequireType", Translator = "StringToEnumObject", EnumType = typeof(MissionRequireType))]
		[ProtoMember(30)]
		public MissionRequireType missionRequireType { get; set; } 


		[CSVData("requireParams", Translator = "StringToStringList")]
		[ProtoMember(40)]
		public List<string> requireParams { get; set; } 


		[CSVData("requireCount", Translator = "StringToInt")]
		[ProtoMember(50)]
		public int requireCount { get; set; } 



		[CSVData("gainItemList", Translator = "StringToItemList")]
		[ProtoMember(60)]
		public List<ItemDBEntity> gainItemList { get; set; } 

		/// <summary>
		/// Translator for gainItemList: two-part entries become item id and quantity. Other entries
		/// and unparsable numbers are skipped, and empty text gives an empty list.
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

		[CSVData("gainItemRatio",Translator = "StringToFloatRange")]
		[ProtoMember(70)]
		public FloatRange gainItemRatio { get; set; }


	}
}
