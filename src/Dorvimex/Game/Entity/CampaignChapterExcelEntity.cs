/*
 * Describes one campaign chapter row whose properties carry CSV column names and protobuf-net
 * member numbers. Its episode id and chapter number are joined into a string key. That key is used
 * for the localized name, subtitle and description lookups and for the stage query behind
 * requireLevel. The owning episode is fetched from CampaignEpisodeExcelManager by episodeId.
 * Several string columns are parsed on first read into cached lists or a DateTimeJudger, so later
 * changes to those strings do not reach the cached values.
 */
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class CampaignChapterExcelEntity : DateTimeEventDataWithID<string>
    {
        /// <summary>
        /// These are the category names passed to Localizer, and each text is looked up under its
        /// category with the chapter ID as its key.
        /// </summary>
        private static string
        s_CampaignChapterNameCategory = "CampaignChapterNameCategory",
        s_CampaignChapterSubNameCategory = "CampaignChapterSubNameCategory",
        s_CampaignChapterDescriptionCategory = "CampaignChapterDescriptionCategory";
        /// <summary>
        /// The key is built from both parts: episodeId "ep1" and chapterId 3 give "ep1_3". There is
        /// no setter, so the key always follows the current episodeId and chapterId.
        /// </summary>
        public override string ID
        {
            get
            {
                return episodeId + "_" + chapterId;
            }
        }

        /// <summary>
        /// ProtoMember numbers are protobuf-net field tags, and changing one stops data written
        /// under the old number from being read into this property.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        [CSVData("episodeId")]
        [Required]
        public string episodeId { get; set; }

        /// <summary>
        /// The StringToInt translator named here converts the column text. The resulting number
        /// orders chapters within an episode in CampaignChapterExcelManager.
        /// </summary>
        [CSVData("chapterId",Translator = "StringToInt")]
        [ProtoBuf.ProtoMember(10)]
        [Required]
        public int chapterId { get; set; }


        [Required]
        [ProtoBuf.ProtoMember(25)]
        [CSVData("maximumQuota",Translator= "StringToInt")]
        public int maximumQuota { get; set; }

        [NotMapped]
        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_CampaignChapterNameCategory, ID, true);
            }
        }

        [NotMapped]
        public string getSubName
        {
            get
            {
                return Localizer.GetLocalization(s_CampaignChapterSubNameCategory, ID, true);
            }
        }

        [NotMapped]
        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_CampaignChapterDescriptionCategory, ID, true);
            }
        }

        [CSVData("strDisplayItems")]
        [StringLength(200)]
        [Required]
        [ProtoBuf.ProtoMember(26)]
        public string strDisplayItems { get; set; }

        /// <summary>
        /// Null means displayItems has not been parsed yet, so the getter parses strDisplayItems
        /// once, on the first read.
        /// </summary>
        [NotMapped]
        List<int> _displayItems;
        [NotMapped]
        public List<int> displayItems
        {
            get
            {
                if (_displayItems == null)
                {
                    // Every caller gets this same list instance, so adding to or removing from it
                    // changes what all later reads see.
                    _displayItems = (List<int>)StringToIntList(strDisplayItems);
                }
                return _displayItems;
            }
        }



        [StringLength(200)]
        [CSVData("strRequireHeroProperties")]
        [ProtoBuf.ProtoMember(28)]
        public string strRequireHeroProperties { get; set; }
        [NotMapped]
        List<string> _requireHeroProperties;
        [NotMapped]
        public List<string> requireHeroProperties
        {
            get
            {
                if (_requireHeroProperties == null)
                {
                    // Like displayItems, this list is parsed once, and setting
                    // strRequireHeroProperties afterwards does not refresh it.
                    _requireHeroProperties = (List<string>)StringToStringList(strRequireHeroProperties);
                }
                return _requireHeroProperties;
            }
        }

        [Required]
        [CSVData("strAvalibleTime")]
        [ProtoBuf.ProtoMember(40)]
        [StringLength(500)]
        public string strAvalibleTime { get; set; }
        [NotMapped]
        DateTimeJudger _avalibleTime;
        [NotMapped]
        public DateTimeJudger avalibleTime
        {
            get
            {
                if (_avalibleTime == null)
                {
                    // The conversion runs only while the cache is null, so a null result from
                    // convert would be retried on every read.
                    _avalibleTime = DateTimeJudger.convert(strAvalibleTime);
                }
                return _avalibleTime;
            }
        }


        [Required]
        [StringLength(100)]
        [CSVData("picture")]
        [ProtoBuf.ProtoMember(60)]
        public string picture { get; set; }

        [CSVData("bgPic")]
        [StringLength(100)]
        [ProtoBuf.ProtoMember(65)]
        [Required]
        public string bgPic { get; set; }

        [CSVData("chapterPic")]
        [Required]
        [StringLength(100)]
        [ProtoBuf.ProtoMember(69)]
        public string chapterPic { get; set; }

        [Required]
        [ProtoBuf.ProtoMember(70)]
        [CSVData("difficulty")]
        public string difficulty { get; set; }
        [Required]
        [ProtoBuf.ProtoMember(80)]
        [CSVData("isAbleToEncountRaidBoss",Translator ="StringToTFBool")]
        public bool isAbleToEncountRaidBoss { get; set; }

        [ProtoBuf.ProtoMember(90)]
        [CSVData("isAbleToShowChapterOpen",Translator = "StringToTFBool")]
        [Required]
        public bool isAbleToShowChapterOpen { get; set; }

        /// <summary>
        /// This property has no ProtoMember tag, so protobuf-net does not serialize it with the
        /// rest of the row.
        /// </summary>
        [Required]
        public bool xs_is_enable { get; set; }

        [Required]
        [ProtoBuf.ProtoMember(1010)]
        [StringLength(100)]
        public string xs_name { get; set; }

        [ProtoBuf.ProtoMember(1020)]
        [Required]
        [StringLength(500)]
        public string xs_subName { get; set; }

        [Required]
        [ProtoBuf.ProtoMember(1030)]
        [StringLength(500)]
        public string xs_description { get; set; }

        /// <summary>
        /// A value of -1 marks the level as not yet computed. Once computed it is cached, so stage
        /// data loaded after the first read is not picked up.
        /// </summary>
        int _requireLevel = -1;
        public int requireLevel
        {
            get
            {
                if( _requireLevel < 0)
                {
                    int rl = 1;
                    bool taken = false;
                    // Stages are looked up with the composite chapter ID, such as "ep1_3", not
                    // with the bare episodeId.
                    List<CampaignStageExcelEntity> stages = CampaignStageExcelManager.Instance.getStageByEpisode(ID);
                    foreach(CampaignStageExcelEntity cse in stages)
                    {
                        int t = cse.requireLevel;
                        // The start value 1 is kept only until a stage is taken, so
                        // the first stage always replaces it. The result is the lowest stage
                        // level, or 1 when there are no stages. For example, levels 5, 3, 8 give
                        // 3.
                        if (t < rl || !taken)
                        {
                            rl = t;
                            taken = true;
                        }
                    }
                    _requireLevel = rl;
                }

                return _requireLevel;
            }
        }

        /// <summary>
        /// The episode is fetched from the manager on every read and is not cached, so it always
        /// reflects the manager's current data.
        /// </summary>
        public CampaignEpisodeExcelEntity getEpisodeExcelEntity
        {
            get
            {
                return CampaignEpisodeExcelManager.Instance.GetDataByID(episodeId);
            }
        }
        /// <summary>
        /// The result is the chapter number, a space, then the localized name, for example "3 "
        /// followed by the name text.
        /// </summary>
        public override string ToString()
        {
            return chapterId + " " + getName;
        }
    }
}
