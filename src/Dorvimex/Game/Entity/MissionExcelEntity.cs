/*
 * Describes one mission row loaded from a table through CSVData column mappings and serialized
 * with protobuf-net under the listed member tags. Each mission carries entry gates (VIP level,
 * player level, a prerequisite mission), a goal (type, parameters, count) and reward item lists
 * that the StringToItemList translator builds from cell text. Display strings come from Localizer,
 * keyed by the mission id. checkAvalible answers whether all gates pass, and getNotAvalibleText
 * picks the message for the first gate that fails, testing prerequisite, then VIP, then level.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity {
    [ProtoBuf.ProtoContract]
	public class MissionExcelEntity : DateTimeEventDataWithID<int> 
	{
		public static string s_MissionNameCategory = "MissionNameCategory";
		public static string s_MissionGroupNameCategory = "MissionGroupNameCategory";
		private static string s_MissionDescCategory = "MissionDescCategory";

		/// <summary>
		/// The base data classes identify a mission by the id column.
		/// </summary>
		public override int ID
		{
			get { return id; }
			
		}
		/// <summary>
		/// Protobuf tags must stay stable, because changing a number here stops data serialized
		/// earlier from reaching this member.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		[CSVData("id",Translator = "StringToInt")]
		public int id { get; set; }

		[ProtoBuf.ProtoMember(11)]
		[CSVData("groupId", Translator = "StringToInt")]
		public int groupId { get; set; }

		public string getName{ get { return Localizer.GetLocalization (s_MissionNameCategory, id.ToString(), true); } }
		public string getGroupName { get { return Localizer.GetLocalization (s_MissionGroupNameCategory, id.ToString(), true); } }
		public string getDescription { get { return Localizer.GetLocalization (s_MissionDescCategory, id.ToString(), true); } }

		[ProtoBuf.ProtoMember(15)]
		[CSVData("requireVIP",Translator = "StringToInt")]
		public int requireVIP { get; set; }

		[ProtoBuf.ProtoMember(20)]
		[CSVData("requireLevel",Translator = "StringToInt")]
		public int requireLevel { get; set; }

		[ProtoBuf.ProtoMember(30)]
		[CSVData("requirePreviousMission",Translator = "StringToInt")]
		public int requirePreviousMission { get; set; }

		[ProtoBuf.ProtoMember(40)]
		[CSVData("missionType", Translator = "StringToEnumObject", EnumType = typeof(MissionType))]
		public MissionType missionType { get; set; }

		[ProtoBuf.ProtoMember(50)]
		[CSVData("missionRequireType", Translator = "StringToEnumObject", EnumType = typeof(MissionRequireType))]
		public MissionRequireType missionRequireType { get; set; }

		[ProtoBuf.ProtoMember(60)]
		[CSVData("requireParams", Translator = "StringToStringList")]
		public List<string> requireParams {  get;  set; }

		[ProtoBuf.ProtoMember(70)]
		[CSVData("requireCount", Translator = "StringToInt")]
		public int requireCount { get; set; }

        [ProtoBuf.ProtoMember(75)]
        [CSVData("bonusTokenList", Translator = "StringToItemList")]
        public List<ItemDBEntity> bonusTokenList { get; set; }
        
		[ProtoBuf.ProtoMember(80)]
		[CSVData("bonusItemList", Translator = "StringToItemList")]
		public List<ItemDBEntity> bonusItemList {  get; set;  }

		[ProtoBuf.ProtoMember(90)]
		[CSVData("displayItemId", Translator = "StringToInt")]
		public int displayItemId {  get;  set;  }
		/// <summary>
		/// Resolved through the item manager's shared instance on every read rather than cached.
		/// </summary>
		public ItemExcelEntity displayItem { get { return DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(displayItemId); } }

		/// <summary>
		/// Named as the Translator of the reward columns. Line breaks are removed first, then the
		/// inherited StringToListOfStringList splits the text into groups, and each group of
		/// exactly two entries becomes an item id and a quantity. Groups of any other size, and
		/// pairs that Convert.ToInt32 rejects, are skipped without error. For example, groups [101,
		/// 5] and [7] give a single item: id 101 with quantity 5.
		/// </summary>
		public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            // Empty text yields an empty list rather than null, so callers can iterate the reward
            // lists directly.
            if (str == string.Empty || str == null) return new List<ItemDBEntity>();

            var itemList = new List<ItemDBEntity>();
            var list = (List<StringList>)StringToListOfStringList(str);
            foreach (var pair in list)
            {
                if (pair.List.Count == 2)
                {
                    try
                    {
                        var itemDBEntity = new ItemDBEntity();
                        itemDBEntity.itemId = System.Convert.ToInt32(pair.List[0]);
                        itemDBEntity.quantity = System.Convert.ToInt32(pair.List[1]);
                        itemList.Add(itemDBEntity);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            return itemList;
        }

		/// <summary>
		/// Returns the message for the first failing gate; when every gate passes, it still returns
		/// the prerequisite message. Unlike checkAvalible, this method always tests the VIP gate.
		/// </summary>
		public string getNotAvalibleText(PlayerData playerData, MissionController missionCtrler)
		{
			if (!missionCtrler.isFinished(this.requirePreviousMission))
			{
                return Localizer.GetLocalization("ContentText", "XO_Mission_RequirePrevious", true);
			}
			if (this.requireVIP > playerData.playerDBEntity.VIPLevelData.level)
			{
                return Localizer.GetLocalization("ContentText", "XO_Mission_RequireHigherVIP", true);
			}
			if (this.requireLevel > playerData.playerDBEntity.levelData.level)
			{
                // The localized level message is a format string, and requireLevel fills its first
                // placeholder; requireLevel 20 puts 20 into the text.
                return string.Format(Localizer.GetLocalization("ContentText", "XO_Mission_RequireHigherLevel", true), this.requireLevel);
			}

            return Localizer.GetLocalization("ContentText", "XO_Mission_RequirePrevious", true);
		}
        /// <summary>
        /// All three gates must pass: player level at least requireLevel, VIP level at least
        /// requireVIP unless ignoreVIP (true by default), and requirePreviousMission either 0 or
        /// finished. Example: requireLevel 10, requireVIP 3, player level 12, VIP 1 and no
        /// prerequisite gives true by default, but false when ignoreVIP is false.
        /// </summary>
        public bool checkAvalible(PlayerData playerData, MissionController missionCtrler, bool ignoreVIP = true)
        {
            if (this.requireLevel <= playerData.playerDBEntity.levelData.level
                && (ignoreVIP || this.requireVIP <= playerData.playerDBEntity.VIPLevelData.level)
                && (this.requirePreviousMission == 0 || missionCtrler.isFinished(this.requirePreviousMission)))
            {
                return true;
            }

            return false;
        }
	}
}
