/*
 * Stores a player's quota for one campaign stage or chapter, together with the last check date and
 * a refresh count. The id is read as a stage id or a chapter id depending on idType. The unmapped
 * properties resolve it through the excel managers on each access, walking from stage to chapter
 * to episode.
 */
using System;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("campaign")]
    public class CampaignQuotaDBEntity
    {
        /// <summary>
        /// Tells whether id names a stage or a chapter, and so which excel manager resolves it.
        /// </summary>
        public enum IdType
        {
            Stage,
            Chapter
        }

        [Key]
        public int campaignKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public string id { get; set; }

        [ProtoMember(20)]
        [Required]
        public IdType idType { get; set; }

        [ProtoMember(40)]
        [Required]
        public DateTime lastCheckDate { get; set; }

        [ProtoMember(50)]
        [Required]
        public int quota { get; set; }

        [ProtoMember(60)]
        [Required]
        public int refreshCount { get; set; }


        [NotMapped]
        public CampaignReplayAbleType replayAbleType
        {
            get
            {
                // Chapter records, and stage ids with no excel data, fall back to ByChapter.
                if (stageExcel != null)
                {
                    return stageExcel.campaignReplayAbleType;
                }
                return CampaignReplayAbleType.ByChapter;
            }
        }

        [NotMapped]
        public CampaignStageExcelEntity stageExcel
        {
            get
            {
                // Looked up anew on every read; chapter records get null.
                return idType == IdType.Stage ? CampaignStageExcelManager.Instance.GetDataByID(this.id) : null;
            }
        }

        [NotMapped]
        public int stageId
        {
            get
            {
                if (stageExcel != null)
                {
                    return stageExcel.stageId;
                }
                return 0;
            }
        }

        [NotMapped]
        public CampaignChapterExcelEntity chapterExcel
        {
            get
            {
                // For a stage record with an unknown id, stageExcel is null and this gives null.
                return idType == IdType.Stage ? stageExcel?.getChapterExcelEntity : CampaignChapterExcelManager.Instance.GetDataByID(this.id);
            }
        }

        [NotMapped]
        public int chapterId
        {
            get
            {
                // Reads through chapterExcel, which for a chapter record comes straight from the
                // chapter manager and for a stage record from that stage's own chapter.
                return chapterExcel.chapterId;
            }
        }

        [NotMapped]
        public CampaignEpisodeExcelEntity episodeExcel
        {
            get
            {
                return chapterExcel.getEpisodeExcelEntity;
            }
        }

        [NotMapped]
        public string episodeId
        {
            get
            {
                return episodeExcel.episodeId;
            }
        }

        public int maximumQuota
        {
            get
            {
                // Stays 0 when neither a chapter id nor a stage id resolves to chapter data, so
                // such a record reports a maximum of 0.
                int excelMaximumQuota = 0;

                if (chapterExcel != null)
                {
                    excelMaximumQuota = chapterExcel.maximumQuota;
                }

                return excelMaximumQuota;
            }
        } 


    }
}
