/*
 * Bundles the parts of a guild's state that travel together as one protobuf message: the caller's
 * own membership, the guild row, master, member list, diary, buildings, dungeons and mission
 * controller. dataTypeSet names which parts a message carries, and absorbNewData uses it to merge
 * an incoming container into this one part by part. The helper getters read guildData and fall
 * back to fixed values when it is missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;


using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildContainer
    {
        /// <summary>
        /// Lists which fields of this container carry data; absorbNewData copies only the fields
        /// named here.
        /// </summary>
        [ProtoMember(5)]
        public HashSet<GuildDataType> dataTypeSet = new HashSet<GuildDataType>();


        [ProtoMember(10)]
        public GuildMemberDBEntity selfData = new GuildMemberDBEntity();
        [ProtoMember(20)]
        public GuildDBEntity guildData;
        [ProtoMember(30)]
        public PlayerDBEntity guildMaster;
        [ProtoMember(40)]
        public List<PlayerPartialData> guildMemberList = new List<PlayerPartialData>();
        [ProtoMember(50)]
        public List<GuildDiaryDBEntity> guildDiaryList = new List<GuildDiaryDBEntity>();
        [ProtoMember(60)]
        public List<GuildBuildingDBEntity> guildBuildings = new List<GuildBuildingDBEntity>();
        [ProtoMember(70)]
        public List<GuildDungeonDBEntity> guildDungeons = new List<GuildDungeonDBEntity>();
        [ProtoMember(75)]
        public List<GuildDungeonPersonDBEntity> guildPersonDungeons = new List<GuildDungeonPersonDBEntity>();
        [ProtoMember(80)]
        public GuildMissionController guildMissionController = new GuildMissionController();

        public void absorbNewData(GuildContainer newData)
        {
            // The incoming set replaces the current one, so after the merge dataTypeSet describes
            // only the last message. Each copy is a reference assignment, so this container and
            // newData then share the same lists and objects. Example: a set holding only
            // guildBuildings replaces guildBuildings and leaves selfData, guildData and every
            // other field as they were.
            dataTypeSet = newData.dataTypeSet;
            if (dataTypeSet.Contains(GuildDataType.selfData))
            {
                this.selfData = newData.selfData;
            }
            if (dataTypeSet.Contains(GuildDataType.guildData))
            {
                this.guildData = newData.guildData;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMaster))
            {
                this.guildMaster = newData.guildMaster;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMemberList))
            {
                this.guildMemberList = newData.guildMemberList;
            }
            if (dataTypeSet.Contains(GuildDataType.guildDiaryList))
            {
                this.guildDiaryList = newData.guildDiaryList;
            }
            if (dataTypeSet.Contains(GuildDataType.guildBuildings))
            {
                this.guildBuildings = newData.guildBuildings;
            }
            if (dataTypeSet.Contains(GuildDataType.guildDungeons))
            {
                this.guildDungeons = newData.guildDungeons;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMissionController))
            {
                this.guildMissionController = newData.guildMissionController;
            }
            if (dataTypeSet.Contains(GuildDataType.guildPersonDungeons))
            {
                this.guildPersonDungeons = newData.guildPersonDungeons;
            }
        }
        public virtual void addGuildExp(int exp)
        {
            // Does nothing when no guild row is loaded, and guildLevel is not recalculated here.
            if (guildData != null)
            {
                guildData.guildExp += exp;
            }
        }
        public int getGuildKey()
        {
            // Returns -1 when no guild row is loaded or its key is zero or negative, so any
            // positive result is a real key.
            if (guildData != null &&
                guildData.guildKey > 0)
            {
                return guildData.guildKey;
            }
            return -1;
        }
        public string getGuildName()
        {
            if (guildData != null &&
                guildData.guildName != null)
            {
                return guildData.guildName;
            }
            // Returns an empty string rather than null when there is no guild row or name.
            return string.Empty;
        }
    }
}
