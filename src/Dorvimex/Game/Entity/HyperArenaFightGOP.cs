/*
 * Validates and records one hyper arena attack. The team must hold three times HEROES_PER_TEAM
 * heroes, the subsystem must be unlocked and hyper arena must be enabled for the player. Both the
 * interval since the last attack and the number of attacks are limited by the player's VIP row.
 * execute runs check once and, on success, stamps the attack time, adds one to the attack count
 * and counts the fight for missions.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class HyperArenaFightGOP : GameOPBase
    {
        private HeroTeamDBEntity heroTeam;
        public HyperArenaFightGOP(HeroTeamDBEntity heroTeam)
        {
            this.heroTeam =heroTeam;
        }
        
        public override string levelConstriantName
        {
            get { return SubSystemType.HyperArena.ToString(); }
        }

        public GameOPResultCode check(PlayerData playerData)
        {
            if (heroTeam == null || heroTeam.heroCount() == 0)
                return result = GameOPResultCode.NoHeroSelected;

            if (heroTeam.heroCount() != GameDefinitions.Instance.HEROES_PER_TEAM*3)
                return result = GameOPResultCode.HeroPerTeamNotMatched;

            if (!playerData.isSubSystemAvalible(levelConstriantName))
                return result = GameOPResultCode.PlayerLevelIsNotEnough;

            if(!playerData.playerDBEntity.isHyperArena)
                return GameOPResultCode.HyperArenaNotAvailable;

            // The time since hyperArenaAttackTime must reach hyperArenaCd. For example, with a
            // ten-minute cooldown, an attack eight minutes after the last one is rejected.
            if(playerData.synchronizedNowTime - playerData.playerDBEntity.hyperArenaAttackTime < playerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCd)
                return GameOPResultCode.HyperArenaFightAttckTimeLimit;

            // hyperArenaCount is the cap on attacks, so an attack is allowed only while the count
            // is below it: with a cap of 5, counts 0 to 4 pass.
            if(playerData.playerDBEntity.hyperArenaAttackCount >= playerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCount)
                return GameOPResultCode.HyperArenaNoQuota;

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                result = check(playerData);

                if (result.IsGeneralSuccsess())
                {
                    playerData.playerDBEntity.hyperArenaAttackTime = playerData.synchronizedNowTime;
                    // The count and the time are written together, so the next check measures both
                    // limits from this attack.
                    playerData.playerDBEntity.hyperArenaAttackCount += 1;
                    playerData.missionController.addMissionCount(MissionRequireType.HyperArenaFightCount, 1, string.Empty);
                }
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
