using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Xunit;
using static Game.Tests.Tables;

namespace Game.Tests
{
    /// <summary>
    /// The far quest's local checks (the GOPs that its client requests run before sending): a map of
    /// two places, each an opponent and the chest after it (chest 1: 500 gold), one hero per team.
    /// </summary>
    [Collection("PlayerData tables")]
    public class FarQuestRuleTests
    {
        static PlayerData Map()
        {
            var pd = ProgressWorld.NewPlayer();
            Table<ParamExcelEntity, string>(
                new ParamExcelEntity { paramId = "ITEM_GOLD_ID", paramValue = "1" },
                new ParamExcelEntity { paramId = "HEROES_PER_TEAM", paramValue = "1" });
            ProgressWorld.AddHero(pd);
            pd.playerDBEntity.farQuestRefreshQuota = 1;
            for (int place = 1; place <= 2; place++)
            {
                pd.farQuestEnemyTable[place] = new FarQuestEnemyDBEntity { enemyWaveCount = place, enemyId = 1 };
                pd.farQuestChestTable[place] = new FarQuestChestDBEntity { waveCount = place, chestItemStr = "1:500" };
            }
            return pd;
        }

        static FarQuestFightData Fight(int progress, float life = 80, bool isWin = true)
        {
            var fight = new FarQuestFightData { farQuestProgress = progress, isWin = isWin };
            fight.playerHeroTeam.heroList.Add(ProgressWorld.HeroId, new SingleHeroFightData(ProgressWorld.HeroId, life, 40));
            return fight;
        }

        /// <summary>
        /// Reset, the fight at place 1 (checked, won), its chest; a lost fight keeps the progress.
        /// </summary>
        [Fact]
        public void FarQuest_ResetFightWonThenItsChestOpens()
        {
            var pd = Map();
            Assert.Equal(GameOPResultCode.Success, new RefreshFarQuestGOP().execute(pd));
            Assert.Equal(0, pd.playerDBEntity.farQuestRefreshQuota);
            Assert.Equal(100f, pd.heroDictionary[ProgressWorld.HeroId].farQuestLifePercentage);

            Assert.Equal(GameOPResultCode.Success, new StartCheckFarQuestGOP(Fight(1)).execute(pd));
            Assert.Equal(GameOPResultCode.Success, new FinishFarQuestGOP(Fight(1)).execute(pd));
            Assert.Equal(2, pd.playerDBEntity.farQuestProgress);
            Assert.Equal(80f, pd.heroDictionary[ProgressWorld.HeroId].farQuestLifePercentage);

            Assert.Equal(GameOPResultCode.Success, new OpenFarQuestChestGOP(1).execute(pd));
            Assert.Equal(2, pd.playerDBEntity.farQuestChestProgress);
            Assert.Equal(500, pd.getGoldValue());

            var lost = Fight(2, isWin: false);
            lost.farQuestStartWave = 1;
            Assert.Equal(GameOPResultCode.Success, new FinishFarQuestGOP(lost).execute(pd));
            Assert.Equal(2, pd.playerDBEntity.farQuestProgress);
            Assert.Equal(1, pd.playerDBEntity.farQuestProgressWave);
        }

        /// <summary>
        /// The fight's checks, the same before it (StartCheckFarQuest) and at its end (FinishFarQuest),
        /// after the player's progress is set (progress, chest progress); progress 0: not reset.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 1, GameOPResultCode.FarQuestIsNotEnable)]
        [InlineData(2, 2, 1, GameOPResultCode.FarQuestIsAlreadyPass)]
        [InlineData(1, 1, 2, GameOPResultCode.FarQuestIsNotReach)]
        [InlineData(2, 1, 2, GameOPResultCode.FarQuestPreviousChestIsNotOpen)]
        [InlineData(3, 3, 3, GameOPResultCode.ReachLastOfFarQuest)]
        public void FarQuest_FightRefusedOffItsPlace(int progress, int chestProgress, int fightProgress, GameOPResultCode expected)
        {
            var pd = Map();
            if (progress > 0)
                new RefreshFarQuestGOP().execute(pd);
            pd.playerDBEntity.farQuestProgress = progress;
            pd.playerDBEntity.farQuestChestProgress = chestProgress;

            Assert.Equal(expected, new StartCheckFarQuestGOP(Fight(fightProgress)).execute(pd));
            Assert.Equal(expected, new FinishFarQuestGOP(Fight(fightProgress)).execute(pd));
            Assert.Equal(progress, pd.playerDBEntity.farQuestProgress);
        }

        /// <summary>A team with a fallen hero may not start, though it may finish.</summary>
        [Fact]
        public void FarQuest_FallenHeroCannotStart()
        {
            var pd = Map();
            new RefreshFarQuestGOP().execute(pd);
            Assert.Equal(GameOPResultCode.DeadHeroCannotBeSelected, new StartCheckFarQuestGOP(Fight(1, life: 0)).execute(pd));
            Assert.Equal(GameOPResultCode.Success, new FinishFarQuestGOP(Fight(1, life: 0)).execute(pd));
        }

        /// <summary>
        /// A chest opens only after its own fight and once (progress, chest progress, chest); no
        /// gold is given on a refusal.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 1, GameOPResultCode.FarQuestIsNotEnable)]
        [InlineData(2, 1, 2, GameOPResultCode.FarQuestPreviousChestIsNotOpen)]
        [InlineData(1, 1, 1, GameOPResultCode.FarQuestIsNotReach)]
        [InlineData(3, 2, 1, GameOPResultCode.ThisFarQuestChestIsAlreadyOpen)]
        [InlineData(4, 3, 3, GameOPResultCode.ReachLastOfFarQuest)]
        public void FarQuest_ChestRefusedOffItsPlace(int progress, int chestProgress, int chest, GameOPResultCode expected)
        {
            var pd = Map();
            if (progress > 0)
                new RefreshFarQuestGOP().execute(pd);
            pd.playerDBEntity.farQuestProgress = progress;
            pd.playerDBEntity.farQuestChestProgress = chestProgress;

            Assert.Equal(expected, new OpenFarQuestChestGOP(chest).execute(pd));
            Assert.Equal(chestProgress, pd.playerDBEntity.farQuestChestProgress);
            Assert.Equal(0, pd.getGoldValue());
        }
    }
}
