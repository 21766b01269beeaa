/*
 * Tracks a guild's mission records and unlocks new missions as earlier ones finish. recordTable,
 * keyed by mission id, holds the serialized state, and typeToIdTable maps each requirement type to
 * mission ids so addMissionCount knows which records to advance. addRecord and reAddAllRecord keep
 * that index in step with the records. recheckAllMission creates records for missions whose
 * prerequisite is met and whose checkAvalible passes. finishCompleteMissions marks records that
 * reached their target, and RefreshDailyMission resets the daily ones.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Core.DataStructures;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildMissionController
    {
        [ProtoMember(10)]
        public Dictionary<int, GuildMissionRecordDBEntity> recordTable = new Dictionary<int, GuildMissionRecordDBEntity>();

        /// <summary>
        /// Not a ProtoMember, so it is empty after deserialization until reAddAllRecord rebuilds it
        /// from recordTable.
        /// </summary>
        public Dictionary<GuildMissionRequireType, HashSet<int>> typeToIdTable = new Dictionary<GuildMissionRequireType, HashSet<int>>();
        public GuildMissionController()
        {
        }
        public void addMissionCount(GuildMissionRequireType rType,int count = 1 , string inputId = "")
        {
            // Types with no indexed id are ignored. Example: with two records indexed under one
            // type, a count of 3 adds 3 to each. inputId is not read.
            if (typeToIdTable.ContainsKey(rType))
            {
                foreach (var id in typeToIdTable[rType])
                {
                    if (recordTable.ContainsKey(id))
                    {
                        recordTable[id].progressCount += count;
                    }
                }
            }
        }
        public void addRecord(GuildMissionRecordDBEntity record)
        {
            // If a record with this id already exists it is kept and the new object is dropped,
            // but the id is still indexed below; the HashSet holds each id once.
            if (!recordTable.ContainsKey(record.missionId))
            {
                recordTable.Add(record.missionId, record);
            }
            // Records with no configuration row stay in recordTable but are never indexed, so
            // addMissionCount cannot advance them.
            if (record.excelData != null)
            {
                if (!typeToIdTable.ContainsKey(record.excelData.missionRequireType))
                {
                    typeToIdTable.Add(record.excelData.missionRequireType, new HashSet<int>());
                }
                typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
            }
        }
        public void reAddAllRecord()
        {
            // Calling this again changes nothing, because adding an id already in a HashSet leaves
            // it as it is.
            foreach (var pair in recordTable)
            {
                var record = pair.Value;
                if (record.excelData != null)
                {
                    if (!typeToIdTable.ContainsKey(record.excelData.missionRequireType))
                    {
                        typeToIdTable.Add(record.excelData.missionRequireType, new HashSet<int>());
                    }
                    typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
                }
            }
        }
        public bool isFinished(int id)
        {
            // Id 0 counts as finished, matching how recheckAllMission treats a
            // requirePreviousMission of 0.
            if (id == 0)
                return true;
            return recordTable.ContainsKey(id) && recordTable[id].isFinished;
        }
        public bool finishMissionAndCheckNewMission(int id , GuildContainer gData)
        {
            // An unknown id is ignored but the recheck still runs; the result is false in every
            // case, and the list of new records is not passed on.
            if (recordTable.ContainsKey(id))
            {
                recordTable[id].isFinished = true;
            }
            recheckAllMission(gData);
            return false;
        }
        public List<GuildMissionRecordDBEntity> recheckAllMission(GuildContainer gData)
        {
            List<GuildMissionRecordDBEntity> allNewMission = new List<GuildMissionRecordDBEntity>();
            foreach (var mission in DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetList)
            {
                bool reachPreviousFinish = false;
                // Only missions without a record are candidates, so recorded missions are skipped
                // whether or not they are finished. Example: mission 12 with
                // requirePreviousMission 11 is added only once record 11 exists and is finished.
                if (!recordTable.ContainsKey(mission.id))
                {
                    if (mission.requirePreviousMission == 0)
                    {
                        reachPreviousFinish = true;
                    }
                    else if (recordTable.ContainsKey(mission.requirePreviousMission) &&
                        recordTable[mission.requirePreviousMission].isFinished)
                    {
                        reachPreviousFinish = true;
                    }
                }
                if (reachPreviousFinish && mission.checkAvalible(gData.guildData , this))
                {
                    var record = createNewRecord(mission, gData);
                    allNewMission.Add(record);
                }
            }
            return allNewMission;
        }
        public GuildMissionRecordDBEntity createNewRecord(GuildMissionExcelEntity mission , GuildContainer gData)
        {
            // When a record already exists it is returned unchanged and only re-indexed, so
            // calling this twice never creates a second record.
            if (!recordTable.ContainsKey(mission.id))
            {
                // The factory builds the record from gData; progress, mission id and finish flag
                // are then set here.
                var record = DataFactoryBase.Instance.createGuildMissionRecord(gData);
                record.progressCount = 0;
                record.missionId = mission.id;
                record.isFinished = false;
                this.addRecord(record);
                return record;
            }
            else
            {
                this.addRecord(recordTable[mission.id]);
                return recordTable[mission.id];
            }
        }
        /// <param name="guildContainer"></param>
        /// <returns>List of finished Mission</returns>
        public List<GuildMissionRecordDBEntity> finishCompleteMissions(GuildContainer guildContainer)
        {
            List<GuildMissionRecordDBEntity> result = new List<GuildMissionRecordDBEntity>();
            foreach(var record in recordTable.Values)
            {
                // A record is complete when current progress is at least the target from
                // getCurrentProgress. Each record is returned once, because it is marked finished
                // before any later call.
                if(!record.isFinished &&
                    record.getCurrentProgress(guildContainer).item1 >= record.getCurrentProgress(guildContainer).item2)
                {
                    record.isFinished = true;
                    result.Add(record);
                }
            }
            return result;
        }
        public void RefreshDailyMission()
        {
            foreach(var record in recordTable.Values)
            {
                // Daily missions get progress and finish flag reset so they can be done again;
                // other records keep their state.
                if(record.excelData.isDailyMission)
                {
                    record.progressCount = 0;
                    record.isFinished = false;
                }
            }
        }

    }
}
