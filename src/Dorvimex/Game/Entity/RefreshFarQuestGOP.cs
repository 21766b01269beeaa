/*
 * Holds two far-quest operations. RefreshFarQuestGOP spends one refresh quota to restart the far
 * quest: it sets stage and chest progress to 1 and the wave to 0, gives every hero full life and
 * empty mana, and then runs a tutorial-flag check. StartCheckFarQuestGOP only validates a fight
 * request against the player's stored progress and changes no state. Both run their logic only
 * while result equals NotExcute and otherwise return the stored result, so executing the same
 * instance a second time repeats nothing.
 */
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    public class RefreshFarQuestGOP : GameOPBase
    {
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

		public override GameOPResultCode execute (PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute) {
                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;

				if (playerData.playerDBEntity.farQuestRefreshQuota <= 0)
                    return result = GameOPResultCode.NoFarQuestRefreshQuota;

                // One quota is spent per refresh; a quota of 0 or less has already been refused
                // above.
                playerData.playerDBEntity.farQuestRefreshQuota -= 1;
				playerData.playerDBEntity.farQuestProgress = 1;
				playerData.playerDBEntity.farQuestChestProgress = 1;
				playerData.playerDBEntity.farQuestProgressWave = 0;
				playerData.playerDBEntity.isFarQuestEnable = true;

				float heroCount = 0;
				foreach (HeroDBEntity farQuestHero in playerData.heroDictionary.Values) {
					// Every hero the player owns is reset, not only the heroes that fought in the
					// far quest.
					farQuestHero.farQuestLifePercentage = 100f;
					farQuestHero.farQuestManaPercentage = 0f;
                    heroCount += 1f;
				}

				CheckTutorialWhenSetPlayerFlag_GOP _check = new CheckTutorialWhenSetPlayerFlag_GOP ("TUTORIAL_FUNC_FARQ");
				_check.execute (playerData);

                return result = GameOPResultCode.Success;
			}
			return result;
		}
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }

    }

    public class StartCheckFarQuestGOP : GameOPBase
    {
        private IngameData.FarQuestFightData fightData;

        public StartCheckFarQuestGOP(IngameData.FarQuestFightData fightData)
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


        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {

                if (!playerData.isSubSystemAvalible(this.levelConstriantName))
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;

                // The team must have no dead hero and exactly HEROES_PER_TEAM living ones.
                if (fightData.playerHeroTeam.deadCount() > 0)
                    return result = GameOPResultCode.DeadHeroCannotBeSelected;

                if (fightData.playerHeroTeam.aliveCount() != GameDefinitions.Instance.HEROES_PER_TEAM)
                    return result = GameOPResultCode.HeroPerTeamNotMatched;

                if (!playerData.playerDBEntity.isFarQuestEnable)
                    return result = GameOPResultCode.FarQuestIsNotEnable;

                // Together, the three progress checks require the fight stage to equal both the
                // stored progress and the chest progress. For example, with progress 3 and chest
                // progress 2, stage 3 fails because the chest of stage 2 has not been opened.
                if (fightData.farQuestProgress < playerData.playerDBEntity.farQuestProgress)
                    return result = GameOPResultCode.FarQuestIsAlreadyPass;

                if (fightData.farQuestProgress > playerData.playerDBEntity.farQuestProgress)
                    return result = GameOPResultCode.FarQuestIsNotReach;

                if (fightData.farQuestProgress != playerData.playerDBEntity.farQuestChestProgress)
                    return result = GameOPResultCode.FarQuestPreviousChestIsNotOpen;

                // A stage with no enemy entry is treated as beyond the last stage.
                if (!playerData.farQuestEnemyTable.ContainsKey(fightData.farQuestProgress))
                    return result = GameOPResultCode.ReachLastOfFarQuest;

                return result = GameOPResultCode.Success;
            }

            return result;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }
    
    }

}
