// Stand-in for the game's server (not rebuilt), its guilds and raid bosses: the operators' world as
// NewPlayer.csv's rows hold it, which the answers of the guild and raid-boss requests carry as the
// generic rule carries the player's own record. Rows (kind, then its columns):
//   guild:       guild key, name, GuildJoinType, minimum level, guild level, emblem picture, announce.
//   guildmember: guild key (0: each guild that the player creates), player key, nickname,
//                GuildPositionType, exp, picture. A guild's master is its Master row.
//   raidboss:    boss key, RaidBossActivityExcelEntity id, level, owner's name, RaidBossState,
//                damage, the damage of this player's attack on it (its record, claimable).
// A row changes only where the same screen reads it back at once: a created or joined guild holds
// the player (and the player's record holds it), an accepted applicant becomes a Member, a kicked
// member or one who leaves is gone from the list, a changed position or a master handed over is
// kept (the two swap positions), a dismissed guild is gone, a claimed raid-boss record is spent.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace GameServer
{
    public partial class LoopbackGameServer
    {
        /// <summary>The world's guilds by key, each with its members and master; made at first use.</summary>
        Dictionary<int, GuildContainer> guilds;

        /// <summary>The world's raid bosses; made at first use.</summary>
        List<RaidBossDBEntity> raidBosses;

        /// <summary>The world's guilds: the "guild" rows, each with its "guildmember" rows.</summary>
        Dictionary<int, GuildContainer> Guilds()
        {
            if (guilds == null)
            {
                guilds = new Dictionary<int, GuildContainer>();
                foreach (string[] row in NewPlayerRows().Where(r => r[0] == "guild"))
                {
                    GuildDBEntity guildData = new GuildDBEntity { guildKey = int.Parse(row[1]), guildName = row[2],
                        guildJoinType = (GuildJoinType)Enum.Parse(typeof(GuildJoinType), row[3]), minimumLevel = int.Parse(row[4]),
                        guildLevel = int.Parse(row[5]), guildPicFrontName = row[6], guildPicBackName = row[6], guildAnnounce = row[7] };
                    guilds[guildData.guildKey] = NewGuild(guildData);
                }
            }
            return guilds;
        }

        /// <summary>A guild of that data whose members are the "guildmember" rows of its key.</summary>
        static GuildContainer NewGuild(GuildDBEntity guildData)
        {
            GuildContainer guild = new GuildContainer { guildData = guildData };
            int rowKey = guildData.guildKey;
            if (!NewPlayerRows().Exists(r => r[0] == "guild" && int.Parse(r[1]) == rowKey))
            {
                rowKey = 0;
            }
            foreach (string[] row in NewPlayerRows().Where(r => r[0] == "guildmember" && int.Parse(r[1]) == rowKey))
            {
                PlayerPartialData member = new PlayerPartialData { playerKey = int.Parse(row[2]), nickName = row[3],
                    guildPosition = (GuildPositionType)Enum.Parse(typeof(GuildPositionType), row[4]), exp = int.Parse(row[5]), picName = row[6] };
                AddMember(guild, member);
            }
            return guild;
        }

        /// <summary>Puts a member in the guild's list (its guild named on it); a Master becomes the guild's master.</summary>
        static void AddMember(GuildContainer guild, PlayerPartialData member)
        {
            member.guildId = guild.guildData.guildKey;
            member.guildName = guild.guildData.guildName;
            member.guildPicFrontName = guild.guildData.guildPicFrontName;
            member.guildPicBackName = guild.guildData.guildPicBackName;
            guild.guildMemberList.Add(member);
            Recount(guild);
        }

        /// <summary>The guild's master and member count, as its list holds them.</summary>
        static void Recount(GuildContainer guild)
        {
            PlayerPartialData master = guild.guildMemberList.Find(m => m.guildPosition == GuildPositionType.Master);
            guild.guildMaster = master == null ? null : master.oriPlayerData ?? new PlayerDBEntity { playerKey = master.playerKey, nickname = master.nickName, picName = master.picName, exp = master.exp };
            guild.guildData.currentMembers = guild.guildMemberList.Count(m => m.guildPosition >= GuildPositionType.Member);
        }

        /// <summary>
        /// What an answer carries of a guild: its data, master and members, and this player's own
        /// membership; the record keeps the player's guild as the answer gives it.
        /// </summary>
        static GuildContainer Carried(GuildContainer guild, PlayerData playerData)
        {
            PlayerPartialData self = guild.guildMemberList.Find(m => m.playerKey == playerData.playerDBEntity.playerKey);
            GuildContainer answer = new GuildContainer { guildData = guild.guildData, guildMaster = guild.guildMaster, guildMemberList = guild.guildMemberList };
            answer.selfData = self == null ? playerData.guildContainer.selfData : SelfOf(self);
            answer.dataTypeSet = new HashSet<GuildDataType> { GuildDataType.selfData, GuildDataType.guildData, GuildDataType.guildMaster, GuildDataType.guildMemberList };
            if (self != null)
            {
                playerData.guildContainer.absorbNewData(answer);
            }
            return answer;
        }

        static GuildMemberDBEntity SelfOf(PlayerPartialData member)
        {
            return new GuildMemberDBEntity { playerKey = member.playerKey, guildKey = member.guildId, guildPosition = member.guildPosition };
        }

        /// <summary>The player's guild in the world, if the player is in one.</summary>
        GuildContainer OwnGuild(PlayerData playerData)
        {
            GuildContainer guild;
            int? key = playerData.guildContainer.selfData == null ? null : playerData.guildContainer.selfData.guildKey;
            return key != null && Guilds().TryGetValue(key.Value, out guild) ? guild : null;
        }

        /// <summary>The player leaves its guild and joins this one at that position; the guild as the answer carries it.</summary>
        GuildContainer Join(GuildContainer guild, PlayerData playerData, GuildPositionType position)
        {
            LeaveOwnGuild(playerData);
            PlayerPartialData self = new PlayerPartialData(playerData.playerDBEntity);
            self.guildPosition = position;
            AddMember(guild, self);
            return Carried(guild, playerData);
        }

        /// <summary>The player leaves its guild: gone from its list, the record holds no guild.</summary>
        void LeaveOwnGuild(PlayerData playerData)
        {
            GuildContainer guild = OwnGuild(playerData);
            if (guild != null)
            {
                guild.guildMemberList.RemoveAll(m => m.playerKey == playerData.playerDBEntity.playerKey);
                Recount(guild);
            }
            playerData.guildContainer.selfData = new GuildMemberDBEntity { playerKey = playerData.playerDBEntity.playerKey };
            playerData.guildContainer.guildData = null;
            playerData.guildContainer.guildMaster = null;
            playerData.guildContainer.guildMemberList = new List<PlayerPartialData>();
        }

        void Yield(GetGuildByTypeRequest request, GetGuildByTypeResponse response, PlayerData playerData)
        {
            response.guildList = Guilds().Values.Select(g => Carried(g, playerData)).ToList();
            response.guildMember = playerData.guildContainer.selfData;
        }

        void Yield(GetGuildInfoByIdRequest request, GetGuildInfoByIdResponse response, PlayerData playerData)
        {
            GuildContainer guild;
            response.guildData = Guilds().TryGetValue(request.guildKey, out guild) ? Carried(guild, playerData) : null;
        }

        void Yield(GetGuildInfoByNameRequest request, GetGuildInfoByNameResponse response, PlayerData playerData)
        {
            response.guildDataDic = Guilds().Values.Where(g => g.guildData.guildName == request.guildName).ToDictionary(g => g.guildData.guildKey, g => Carried(g, playerData));
        }

        void Yield(RequestForJoinGuildRequest request, RequestForJoinGuildResponse response, PlayerData playerData)
        {
            GuildContainer guild;
            if (Guilds().TryGetValue(request.targetGuildKey, out guild))
            {
                response.guildContainer = Join(guild, playerData, GuildPositionType.Member);
            }
        }

        void Yield(CreateGuildRequest request, CreateGuildResponse response, PlayerData playerData)
        {
            GuildDBEntity guildData = response.guildContainer.guildData;
            guildData.guildKey = Guilds().Keys.DefaultIfEmpty(0).Max() + 1;
            guildData.serverId = playerData.playerDBEntity.serverId;
            guildData.guildPicBackName = guildData.guildPicFrontName;
            guildData.guildAnnounce = string.Empty;
            GuildContainer guild = NewGuild(guildData);
            guilds[guildData.guildKey] = guild;
            response.guildContainer = Join(guild, playerData, GuildPositionType.Master);
        }

        void Yield(GetGuildMemebersRequest request, GetGuildMemebersResponse response, PlayerData playerData)
        {
            GuildContainer guild;
            if (request.guildKey != null && Guilds().TryGetValue(request.guildKey.Value, out guild))
            {
                response.guildContainer = Carried(guild, playerData);
            }
        }

        /// <summary>The member of the player's guild that a request names by player key, if any.</summary>
        PlayerPartialData Member(PlayerData playerData, int playerKey)
        {
            GuildContainer guild = OwnGuild(playerData);
            return guild == null ? null : guild.guildMemberList.Find(m => m.playerKey == playerKey);
        }

        void Yield(AcceptForJoinGuildRequest request, AcceptForJoinGuildResponse response, PlayerData playerData)
        {
            PlayerPartialData member = Member(playerData, request.targetPlayerKey);
            if (member != null)
            {
                member.guildPosition = GuildPositionType.Member;
                Recount(OwnGuild(playerData));
                response.guildContainer = Carried(OwnGuild(playerData), playerData);
            }
        }

        void Yield(KickMemberRequest request, KickMemberResponse response, PlayerData playerData)
        {
            PlayerPartialData member = Member(playerData, request.targetPlayerKey);
            if (member != null)
            {
                OwnGuild(playerData).guildMemberList.Remove(member);
                Recount(OwnGuild(playerData));
                response.guildMemberData = new GuildMemberDBEntity { playerKey = member.playerKey };
            }
        }

        void Yield(ChangeLevelOfGuildMemberRequest request, ChangeLevelOfGuildMemberResponse response, PlayerData playerData)
        {
            PlayerPartialData member = Member(playerData, request.targetPlayerKey);
            if (member != null)
            {
                member.guildPosition = request.guildPosition;
                Recount(OwnGuild(playerData));
                response.urContainer = Carried(OwnGuild(playerData), playerData);
                response.targetMemberData = SelfOf(member);
            }
        }

        void Yield(TransferGuildMasterRequest request, TransferGuildMasterResponse response, PlayerData playerData)
        {
            PlayerPartialData member = Member(playerData, request.targetPlayerKey);
            PlayerPartialData self = Member(playerData, playerData.playerDBEntity.playerKey);
            if (member != null && self != null)
            {
                GuildPositionType position = member.guildPosition;
                member.guildPosition = self.guildPosition;
                self.guildPosition = position;
                Recount(OwnGuild(playerData));
                response.guildCotainer = Carried(OwnGuild(playerData), playerData);
            }
        }

        void Yield(LeaveGuildRequest request, LeaveGuildResponse response, PlayerData playerData)
        {
            LeaveOwnGuild(playerData);
        }

        void Yield(DismissGuildRequest request, DismissGuildResponse response, PlayerData playerData)
        {
            GuildContainer guild = OwnGuild(playerData);
            LeaveOwnGuild(playerData);
            if (guild != null)
            {
                guilds.Remove(guild.guildData.guildKey);
            }
        }

        /// <summary>The world's raid bosses: the "raidboss" rows, each with this player's attack record.</summary>
        List<RaidBossDBEntity> RaidBosses(PlayerData playerData)
        {
            if (raidBosses == null)
            {
                raidBosses = new List<RaidBossDBEntity>();
                foreach (string[] row in NewPlayerRows().Where(r => r[0] == "raidboss"))
                {
                    RaidBossDBEntity boss = new RaidBossDBEntity { bossKey = int.Parse(row[1]), activityId = row[2], level = int.Parse(row[3]), playerName = row[4],
                        state = (RaidBossDBEntity.RaidBossState)Enum.Parse(typeof(RaidBossDBEntity.RaidBossState), row[5]), damage = long.Parse(row[6]) };
                    boss.recordList.Add(new RaidBossRecordDBEntity { bossKey = boss.bossKey, attackerKey = playerData.playerDBEntity.playerKey,
                        attackerNickName = playerData.playerDBEntity.nickname, attackerLevel = playerData.playerDBEntity.levelData.level,
                        damage = long.Parse(row[7]), usingTeamString = string.Empty, isAbleToGetReward = true });
                    raidBosses.Add(boss);
                }
            }
            return raidBosses;
        }

        void Yield(GetRaidBossListRequest request, GetRaidBossListResponse response, PlayerData playerData)
        {
            response.raidBossList = RaidBosses(playerData);
        }

        /// <summary>
        /// The reward that the boss's activity row names for its level (and its owner's reward to
        /// its owner); this player's records of it are spent.
        /// </summary>
        void Yield(GetRaidBossRewardRequest request, GetRaidBossRewardResponse response, PlayerData playerData)
        {
            RaidBossDBEntity boss = RaidBosses(playerData).Find(b => b.bossKey == request.raidBossKey);
            if (boss != null)
            {
                response.rewardList = new List<ItemDBEntity>(boss.ActivityExcel.GetRewardItemList(boss.level));
                if (boss.playerKey == playerData.playerDBEntity.playerKey)
                {
                    response.rewardList.AddRange(boss.ActivityExcel.GetOwnerRewardItemList(boss.level));
                }
                boss.recordList.ForEach(r => r.isAbleToGetReward = r.attackerKey != playerData.playerDBEntity.playerKey && r.isAbleToGetReward);
            }
        }
    }
}
