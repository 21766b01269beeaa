/*
 * Loads mission rows through the base manager, then indexes them by groupId in two tables: Daily
 * missions go into dictByDailyGroupTable and Normal missions into dictByAchievementGroupTable.
 * Missions of any other type stay only in the base list. Each group list keeps the order of
 * GetList, and the static Instance is the shared access point.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity {
    public class MissionExcelManager : DataWithIDManager<MissionExcelEntity, int>
    {
		public static MissionExcelManager Instance = new MissionExcelManager();

        public Dictionary<int, List<MissionExcelEntity>> dictByDailyGroupTable = new Dictionary<int, List<MissionExcelEntity>>();
        public Dictionary<int, List<MissionExcelEntity>> dictByAchievementGroupTable = new Dictionary<int, List<MissionExcelEntity>>();

        /// <summary>
        /// When the base load reports failure, the indexes are left as they were and false is
        /// returned.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            if (base.Init(forceInit))
            {
                // Both the daily and the achievement index are rebuilt on every successful init.
                this.dictByDailyGroupTable = new Dictionary<int, List<MissionExcelEntity>>();
                this.dictByAchievementGroupTable = new Dictionary<int, List<MissionExcelEntity>>();

                foreach (var entity in this.GetList)
                {
                    // A mission enters at most one table, chosen by missionType; missions with the
                    // same groupId share one list.
                    if(entity.missionType == MissionType.Daily)
                    {
                        if(!this.dictByDailyGroupTable.ContainsKey(entity.groupId))
                        {
                            this.dictByDailyGroupTable.Add(entity.groupId, new List<MissionExcelEntity>());
                        }

                        this.dictByDailyGroupTable[entity.groupId].Add(entity);
                    }
                    else if(entity.missionType == MissionType.Normal)
                    {
                        if (!this.dictByAchievementGroupTable.ContainsKey(entity.groupId))
                        {
                            this.dictByAchievementGroupTable.Add(entity.groupId, new List<MissionExcelEntity>());
                        }

                        this.dictByAchievementGroupTable[entity.groupId].Add(entity);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
