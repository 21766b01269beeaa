/*
 * Validates and records one normal arena fight for a player's hero team. check requires a team of
 * exactly HEROES_PER_TEAM heroes, the arena subsystem unlocked, an arena that has started, quota
 * left and no cooldown pending. execute runs check once and, on success, spends one quota, stamps
 * the fight time and counts the fight toward missions.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class ArenaFightGOP : GameOPBase
    {
        private HeroTeamDBEntity heroTeam;

        public ArenaFightGOP(HeroTeamDBEntity heroTeam)
        {
            this.heroTeam = heroTeam;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.ArenaPage.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if (heroTeam == null || heroTeam.heroCount() == 0)
                return result = GameOPResultCode.NoHeroSelected;

            if (heroTeam.heroCount() != GameDefinitions.Instance.HEROES_PER_TEAM)
                return result = GameOPResultCode.HeroPerTeamNotMatched;

            if (!playerData.isSubSystemAvalible(levelConstriantName))
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            // A negative arenaExp marks a player whose arena has not started yet.
            if (playerData.playerDBEntity.arenaExp < 0)
                return GameOPResultCode.ArenaIsNotStartYet;

            if (playerData.playerDBEntity.arenaQuota <= 0)
                return GameOPResultCode.ArenaFightHasNoQuota;

            System.TimeSpan span = playerData.getNextArenaFightCooldown();
            if (span.TotalSeconds > 0)
                return GameOPResultCode.ArenaFightIsOnCooldown;

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                result = check(playerData);

                if (result.IsGeneralSuccsess())
                {
                    playerData.playerDBEntity.arenaQuota -= 1;
                    // ArenaRelaseCooldownGOP lifts the wait by setting this same field to
                    // DATETIME_MIN_VALUE.
                    playerData.playerDBEntity.arenaCooldown = playerData.synchronizedNowTime;
                    playerData.missionController.addMissionCount(MissionRequireType.ArenaFightCount, 1,string.Empty);
                }

            }
            return result;
        }

        /// <summary>
        /// rollback only resets result to NotExcute so that the next execute runs check again. It
        /// does not restore the quota, the cooldown or the mission count.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
