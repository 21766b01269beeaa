/*
 * Carries the arena-facing subset of a player's data: the defending team entity, a per-hero
 * fight-data table built from a hero list, and a rank position, all tagged for protobuf-net
 * serialization. checkingTeamIsSame compares two such snapshots by hero ids alone.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System.Linq;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PlayerArenaData : PlayerPartialData
    {
        [ProtoMember(210)]
        public HeroTeamDBEntity defendTeamData;
        [ProtoMember(220)]
        public Dictionary<HeroDBEntity, SingleHeroFightData> arenaDefendTeam = new Dictionary<HeroDBEntity, SingleHeroFightData>();
        [ProtoMember(230)]
        public int rankPosition;

        public PlayerArenaData()
        {
            exp = 0;
        }

        /// <summary>
        /// Heroes already present as keys are skipped, so a list with a repeated entry yields one
        /// table entry; each new entry gets SingleHeroFightData with the hero id and the values 100
        /// and 0.
        /// </summary>
        public PlayerArenaData(PlayerDBEntity fullData, HeroTeamDBEntity defendTeamData, List<HeroDBEntity> arenaDefendTeam) : base(fullData)
        {
            this.defendTeamData = defendTeamData;
            this.arenaDefendTeam = new Dictionary<HeroDBEntity, SingleHeroFightData>();
            foreach (var a in arenaDefendTeam)
            {
                if (!this.arenaDefendTeam.ContainsKey(a))
                {
                    this.arenaDefendTeam.Add(a, new SingleHeroFightData(a.heroId, 100.0f, 0.0f));
                }
            }
        }

        /// <summary>
        /// 判斷隊伍是否完全相同
        /// </summary>
        public bool checkingTeamIsSame(PlayerArenaData another)
        {
            // Compares sorted hero-id lists, so order is ignored and fight data is not compared:
            // ids {3,1} and {1,3} both become [1,3] and match. Any exception, such as another
            // being null, yields false.
            try
            {
                var selfkeylistA = arenaDefendTeam.Select((a) => a.Key.heroId).OrderBy((a) => a).ToList();
                var keylistB = another.arenaDefendTeam.Select((a) => a.Key.heroId).OrderBy((a) => a).ToList();
                if (selfkeylistA.Count != keylistB.Count)
                {
                    return false;
                }
                else
                {
                    for (int i = 0; i < selfkeylistA.Count; i++)
                    {
                        if (selfkeylistA[i] != keylistB[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }

        }

    }
}
