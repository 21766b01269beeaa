/*
 * Describes one campaign episode row keyed by its episodeId, with a localized name looked up on
 * each read. Its unlock column becomes a map from CampaignCondition to argument strings. The
 * CSVData attribute on unlock names StringToCampaignCondition as its translator. That method
 * splits the text into groups, reads the first item of each group as an enum name and keeps the
 * remaining items as that condition's arguments.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CampaignEpisodeExcelEntity : DataWithID<string>
    {
        private static string
        s_CampaignEpisodeNameCategory = "CampaignEpisodeNameCategory";

        
        /// <summary>
        /// CampaignChapterExcelEntity.getEpisodeExcelEntity finds this row through the manager by
        /// this key.
        /// </summary>
        public override string ID
        {
            get
            {
                return episodeId;
            }
        }

        [ProtoBuf.ProtoMember(10)]
        [CSVData("episodeId")]
        public string episodeId { get; set; }

        public string episodeName
        {
            get
            {
                return Localizer.GetLocalization(s_CampaignEpisodeNameCategory, episodeId, true);

            }
        }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("location")]
        public string location { get; set; }

        [ProtoBuf.ProtoMember(50)]
        [CSVData("unlock",Translator ="StringToCampaignCondition")]
        public Dictionary<CampaignCondition,List<string> > unlock { get; set; }

        [ProtoBuf.ProtoMember(60)]
        [CSVData("titleImage")]
        public string titleImage{ get; set; }

        [ProtoBuf.ProtoMember(70)]
        [CSVData("titleIcon")]
        public string titleIcon { get; set; }


        /// <summary>
        /// Line breaks are stripped before splitting, so one group may span several lines of the
        /// cell. A group of an enum member name X followed by "a" and "b" maps X to ["a","b"], and
        /// a group holding only the name maps to an empty list.
        /// </summary>
        public object StringToCampaignCondition(string str)
        {
            Dictionary<CampaignCondition, List<string>> result = new Dictionary<CampaignCondition, List<string>>();
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            if (str != string.Empty && str != null)
            {
                List<StringList> conditions = (List<StringList>)StringToListOfStringList(str);
                foreach (StringList condition in conditions)
                {
                    // A failing group is skipped silently. This covers an unknown or empty name
                    // rejected by Enum.Parse and an empty group with no item 0. It also covers a
                    // repeated condition, because Dictionary.Add throws on a duplicate key and so
                    // the first occurrence is kept.
                    try
                    {
                        // Enum.Parse is case-sensitive here and also accepts a numeric string.
                        CampaignCondition cp = (CampaignCondition)Enum.Parse(typeof(CampaignCondition), condition.List[0]);
                        
                        List<string> ss = new List<string>();
                        for (int i = 1; i < condition.List.Count; i++)
                        {
                            ss.Add(condition.List[i]);
                        }

                        result.Add(cp, ss);
                    }
                    catch(Exception)
                    {

                    }
                   
                    
                }

            }
           

            return result;
        }
    }
}
