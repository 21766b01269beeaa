/*
 * Stores one guild mission's progress and finish flag, and reports progress as a (current, target)
 * pair that GuildMissionController compares to decide completion. The target comes from the
 * mission's configuration row. For some requirement types the current value also comes from that
 * row or from live guild data in the container passed in.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("guild_mission_record")]
    public class GuildMissionRecordDBEntity
    {
        [Key]
        public int key { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        public int guildKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public int missionId { get; set; }

        [ProtoMember(20)]
        [Required]
        public int progressCount { get; set; }

        [ProtoMember(30)]
        [Required]
        public bool isFinished { get; set; }

        [NotMapped]
        public GuildMissionExcelEntity excelData
        {
            get
            {
                // Looked up on every access with no cache, so each read repeats the lookup.
                return DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetDataByID(missionId);
            }
        }

        public DorvimexTuple<int, int> getCurrentProgress(GuildContainer guildContainer)
        {
            // (0, 1) can never reach its target and (1, 1) always has, which gives the False and
            // True types a fixed outcome; a missing configuration row also counts as not reached.
            DorvimexTuple<int, int> noResult = new DorvimexTuple<int, int>(0, 1);
            DorvimexTuple<int, int> trueResult = new DorvimexTuple<int, int>(1, 1);

            if (excelData == null)
            {
                return noResult;
            }
            switch (excelData.missionRequireType)
            {
                case GuildMissionRequireType.False:
                    {
                        return noResult;
                    }
                case GuildMissionRequireType.True:
                    {
                        return trueResult;
                    }
                case GuildMissionRequireType.GuildLevel:
                    {
                        // Example: guild level 4 with a first parameter of "5" gives (4, 5), which
                        // is not yet complete.
                        int limit = Convert.ToInt32(excelData.requireParams[0]);
                        return new DorvimexTuple<int, int>(guildContainer.guildData.guildLevel, limit);
                    }
                case GuildMissionRequireType.MemberLevel:
                    {
                        int limit = Convert.ToInt32(excelData.requireParams[0]);
                        int sumLevel = 0;
                        foreach (var pData in guildContainer.guildMemberList)
                        {
                            // Only members whose position value is greater than AwaitForJoin are
                            // counted. Example: members at levels 10 and 15 plus one at
                            // AwaitForJoin with level 30 give a current value of 25.
                            if (pData.guildPosition > GuildPositionType.AwaitForJoin)
                            {
                                sumLevel += pData.levelData.level;
                            }
                        }
                        return new DorvimexTuple<int, int>(sumLevel, limit);
                    }
                case GuildMissionRequireType.ContributeMemberCount:
                    {
                        // The current value is progressCount, which addMissionCount advances, but
                        // the target is the first parameter rather than requireCount.
                        return new DorvimexTuple<int, int>
                            (
                                progressCount,
                                Convert.ToInt32(excelData.requireParams[0])
                            );
                    }
                default:
                    {
                        // Every other type compares progressCount against requireCount.
                        return new DorvimexTuple<int, int>(
                            this.progressCount,
                            excelData.requireCount
                            );
                    }
            }
        }

    }
}
