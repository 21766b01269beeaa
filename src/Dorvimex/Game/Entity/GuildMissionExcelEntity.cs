using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One guild mission row, read from CSV and serialized with protobuf. It inherits
    /// DateTimeEventDataWithID, so the CSVData Translator names can refer to parsers on this type
    /// and its bases, including StringToItemList, which is defined here. The name and description
    /// come from localization by id. checkAvalible combines the required guild level with the
    /// prerequisite mission.
    /// </summary>
    [ProtoContract]
    public class GuildMissionExcelEntity : DateTimeEventDataWithID<int>
    {
        public override int ID
        {
            get
            {
                return this.id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        private static string s_GuildMissionNameCategory = "GuildMissionNameCategory";
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_GuildMissionNameCategory, id.ToString(), true);
            }
        }

        private static string s_GuildMissionDescCategory = "GuildMissionDescCategory";
        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_GuildMissionDescCategory, id.ToString(), true);
            }
        }

        [CSVData("requireBuildingLevel", Translator = "StringToInt")]
        [ProtoMember(15)]
        public int requireBuildingLevel { get; set; }
        
        [CSVData("requireLevel", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int requireLevel { get; set; }
        
        /// <summary>
        /// 0 means no prerequisite mission, as checkAvalible shows.
        /// </summary>
        [CSVData("requirePreviousMission", Translator = "StringToInt")]
        [ProtoMember(30)]
        public int requirePreviousMission { get; set; }
        
        [CSVData("isDailyMission", Translator = "StringToTFBool")]
        [ProtoMember(40)]
        public bool isDailyMission { get; set; }
        
        [CSVData("missionRequireType", Translator = "StringToEnumObject", EnumType = typeof(GuildMissionRequireType))]
        [ProtoMember(50)]
        public GuildMissionRequireType missionRequireType { get; set; }
        
        [CSVData("requireParams", Translator = "StringToStringList")]
        [ProtoMember(60)]
        public List<string> requireParams { get; set; }
        
        [CSVData("requireCount", Translator = "StringToInt")]
        [ProtoMember(70)]
        public int requireCount { get; set; }

        [CSVData("bonusExp", Translator = "StringToInt")]
        [ProtoMember(75)]
        public int bonusExp { get; set; }

        [CSVData("bonusItemList", Translator = "StringToItemList")]
        [ProtoMember(80)]
        public List<ItemDBEntity> bonusItemList { get; set; }

        [CSVData("displayItemId", Translator = "StringToInt")]
        [ProtoMember(90)]
        public int displayItemId { get; set; }

        /// <summary>
        /// Splits the text into groups through the inherited StringToListOfStringList, and reads
        /// each two-entry group as item id then quantity. Groups of any other size, and pairs that
        /// fail number conversion, are skipped. Empty text gives an empty list.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }
            List<ItemDBEntity> result = new List<ItemDBEntity>();
            var lists = (List<StringList>)this.StringToListOfStringList(str);
            foreach (var list in lists)
            {
                if(list.List.Count == 2)
                {
                    try
                    {
                        var dbEntity = new ItemDBEntity();
                        dbEntity.itemId = System.Convert.ToInt32(list.List[0]);
                        dbEntity.quantity = System.Convert.ToInt32(list.List[1]);
                        result.Add(dbEntity);
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looked up from the loaded item rows on each access; the result depends on that manager
        /// having an entry for displayItemId.
        /// </summary>
        public ItemExcelEntity displayItem
        {
            get
            {
                return DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(this.displayItemId);
            }
        }

        /// <summary>
        /// Available when the guild level is at least requireLevel and either no prerequisite is
        /// set or the controller reports the prerequisite as finished.
        /// </summary>
        public bool checkAvalible(GuildDBEntity guildData, GuildMissionController missionCtrler)
        {
            if (requireLevel <= guildData.guildLevel)
            {
                if (requirePreviousMission != 0)
                {
                    if (missionCtrler.isFinished(requirePreviousMission))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
    }
}
