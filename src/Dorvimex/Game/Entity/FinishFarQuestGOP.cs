/*
 * Applies the outcome of a far-quest battle to the player's progress. The battle is accepted only
 * when all of these hold: the campaign subsystem is available, at least one hero was sent, and far
 * quest is enabled. The fight's progress must also equal both the stored quest progress and the
 * chest progress, and an enemy entry must exist for it. A win advances progress by one, resets the
 * wave, counts a mission and copies each hero's remaining life and mana. A loss only sets the wave
 * back to the fight's start wave.
 */
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class FinishFarQuestGOP:GameOPBase
    {
        FarQuestFightData fightData;
        public FinishFarQuestGOP(FarQuestFightData fightData)
        {
            this.fightData = fightData;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }
        public override Utilities.GameOPResultCode execute(PlayerData playerData)
        {
            // Runs once per instance. Any stored code other than NotExcute is returned unchanged,
            // so a second call does not advance progress again.
            if(result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }
                if (fightData.playerHeroTeam.heroCount() <= 0)
                {
                    return result = GameOPResultCode.NoHeroSelected;
                }
                if (!playerData.playerDBEntity.isFarQuestEnable)
                {
                    return result = GameOPResultCode.FarQuestIsNotEnable;
                }
                if(fightData.farQuestProgress < playerData.playerDBEntity.farQuestProgress)
                {
                    return result = GameOPResultCode.FarQuestIsAlreadyPass;
                }
                if (fightData.farQuestProgress > playerData.playerDBEntity.farQuestProgress)
                {
                    return result = GameOPResultCode.FarQuestIsNotReach;
                }
                // Example: after winning fight 5, quest progress is 6 but chest progress stays 5,
                // so fight 6 is refused until chest 5 is opened.
                if (fightData.farQuestProgress != playerData.playerDBEntity.farQuestChestProgress)
                {
                    return result = GameOPResultCode.FarQuestPreviousChestIsNotOpen;
                }
                // A missing enemy entry for the current progress is treated as the end of the far
                // quest.
                if (!playerData.farQuestEnemyTable.ContainsKey(fightData.farQuestProgress))
                {
                    return result = GameOPResultCode.ReachLastOfFarQuest;
                }
                if (fightData.isWin)
                {
                    playerData.playerDBEntity.farQuestProgress++;
                    playerData.playerDBEntity.farQuestProgressWave = 0;
                    playerData.missionController.addMissionCount(MissionRequireType.FarQuestCount, 1);
                    //push Hero data
                    foreach (KeyValuePair<int, SingleHeroFightData> heroData in fightData.playerHeroTeam.heroList)
                    {
                        // Heroes in the fight team that are not in the player's hero dictionary
                        // are skipped.
                        if (playerData.heroDictionary.ContainsKey(heroData.Value.heroId))
                        {
                            playerData.heroDictionary[heroData.Value.heroId].farQuestLifePercentage = heroData.Value.lifePercentage;
                            playerData.heroDictionary[heroData.Value.heroId].farQuestManaPercentage = heroData.Value.manaPercentage;
                        }
                    }
                }
                //rollback progress
                else
                {
                    // Progress stays the same on a loss; only the wave is restored to where the
                    // fight started.
                    playerData.playerDBEntity.farQuestProgressWave = fightData.farQuestStartWave;
                }
                return result = GameOPResultCode.Success;

            }
            return result;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Clears result so the instance can execute again. Progress, wave and hero values
            // already written are not restored.
            return result = GameOPResultCode.NotExcute;
        }
    }
}
