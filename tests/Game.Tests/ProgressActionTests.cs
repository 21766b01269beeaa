/*
 * Tests the player-progress actions (energy gain, item use on the player, skill raising, hero
 * awakening) against an offline PlayerData built by ProgressWorld. Each test first calls
 * ProgressWorld.NewPlayer, which sets the data factory and refills the static tables. It then adds
 * the tables, hero or items its case needs, runs one action through execute, and checks the result
 * code and the changed or unchanged player state. The refusal theories check that a refused action
 * leaves items, energy, exp, gold, skill points and tiers as they were.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Xunit;
using static Game.Tests.Tables;

namespace Game.Tests
{
    /// <summary>
    /// An offline PlayerData built as DataManager.fakeDataInitialize builds it, over tables filled
    /// here (the tables are static, so every test refills them). Player level 1 (0 exp, max energy
    /// 50), level 2 (100 exp, max energy 60, 5 energy on reaching it), level 3 at 300 exp is the
    /// last.
    /// </summary>
    static class ProgressWorld
    {
        /// <summary>
        /// Gold and Diamond match the ITEM_GOLD_ID and ITEM_DIAMOND_ID params below. EnergyDrink,
        /// ExpBook, Trinket and LockedDrink are the item rows NewPlayer adds, and HeroId is the
        /// hero that AddHero, Skills and AwakenTiers all refer to.
        /// </summary>
        public const int Gold = 1, Diamond = 2, EnergyDrink = 70, ExpBook = 71, Trinket = 72, LockedDrink = 73, HeroId = 10;



        /// <summary>
        /// An attribute is added only when attr is not None, so the currency and SellForGold rows
        /// are built with an empty attribute list.
        /// </summary>
        public static ItemExcelEntity Item(int id, ItemType type, AttributeType attr = AttributeType.None, int baseValue = 0)
        {
            var item = new ItemExcelEntity { id = id, itemType = type };
            if (attr != AttributeType.None)
                item.itemAttributesList.Add(new ItemAttribute { attributeType = attr, baseValue = baseValue });
            return item;
        }

        /// <summary>
        /// playerExp is written straight into the stored exp after construction, with no level-up
        /// step, so a test can start a player at a given exp such as 300.
        /// </summary>
        public static PlayerData NewPlayer(int playerExp = 0)
        {
            // Set before any PlayerData or hero is created, so that NewPlayer and AddHero both get
            // their objects from the client factory.
            DataFactoryBase.setInstance(new ClientDataFactory());
            // Managers with their own static Instance register on first touch; touch them before
            // the shared DataWithIDManager instance is used, or they would replace the filled one.
            GC.KeepAlive(new object[] { VIPExcelManager.Instance, PlayerLevelExcelManager.Instance,
                LevelConstraintExcelManager.Instance, XOperationBaseManager.Instance, HeroLevelExcelManager.Instance,
                HeroExcelManager.Instance, HeroAwakenExcelManager.Instance, HeroSkillParamsExcelManager.Instance,
                MissionExcelManager.Instance });
            // The gold and diamond ids tie GainItemGOP to the Gold and Diamond constants. The 300
            // s per energy drives the regeneration test: 100 s gives 100 / 300 = 0.33 energy.
            Table<ParamExcelEntity, string>(
                new ParamExcelEntity { paramId = "ITEM_GOLD_ID", paramValue = "1" },
                new ParamExcelEntity { paramId = "ITEM_DIAMOND_ID", paramValue = "2" },
                new ParamExcelEntity { paramId = "SECONDS_TO_RECOVERY_ONE_ENERGY", paramValue = "300" });
            // Refilled with no rows so that rows left by another test do not carry over.
            Table<LevelConstraintExcelEntity, string>();
            Table<XOperationBase, int>();
            // Two ExpBooks give 2 × 60 = 120 exp, which passes 100, so the player reaches level 2
            // and gains 5 energy. An exp of 300 puts the player on the last row.
            Table<PlayerLevelExcelEntity, int>(
                new PlayerLevelExcelEntity { level = 1, totalExp = 0, maximumEnergy = 50, maximumHeroLevel = 5 },
                new PlayerLevelExcelEntity { level = 2, totalExp = 100, maximumEnergy = 60, maximumHeroLevel = 5, energyWhenLvUp = 5 },
                new PlayerLevelExcelEntity { level = 3, totalExp = 300, maximumEnergy = 70, maximumHeroLevel = 5, energyWhenLvUp = 5 });
            // The refresh time of 5 minutes is the 300 s per skill point that the RaiseSkillLevel
            // test counts: 700 s gives 2 points, with 100 s left over.
            Table<VIPExcelEntity, int>(new VIPExcelEntity
            {
                level = 0, totalDiamond = 0, maxSkillPoint = 10, skillPointRefreshTime = TimeSpan.FromMinutes(5),
            });
            // A hero with 100 exp is level 2, which lets skill 500 go up to level 4 in the Skills
            // table.
            Table<HeroLevelExcelEntity, int>(
                new HeroLevelExcelEntity { level = 1, totalExp = 0 },
                new HeroLevelExcelEntity { level = 2, totalExp = 100 });
            // Requires player level 2, so a fresh level-1 player is refused with
            // PlayerLevelIsNotEnough.
            var lockedDrink = Item(LockedDrink, ItemType.PlayerConsumable, AttributeType.PlayerItemEnergy, 10);
            lockedDrink.requireLevel = 2;
            Table<ItemExcelEntity, int>(
                Item(Gold, ItemType.Currency), Item(Diamond, ItemType.Currency),
                Item(EnergyDrink, ItemType.PlayerConsumable, AttributeType.PlayerItemEnergy, 10),
                Item(ExpBook, ItemType.PlayerConsumable, AttributeType.PlayerItemExp, 60),
                Item(Trinket, ItemType.SellForGold), lockedDrink);

            // Built only after every table is filled. energyTime is set to now so that no
            // regeneration is counted unless a test moves the time back.
            var pd = new PlayerData();
            pd.playerDBEntity.energyTime = pd.synchronizedNowTime;
            pd.playerDBEntity.exp = playerExp;
            return pd;
        }

        /// <summary>
        /// rank decides which skills are open (501 needs rank 2) and whether awakening tier 1 is
        /// reached. exp sets the hero level through the HeroLevel table.
        /// </summary>
        public static HeroDBEntity AddHero(PlayerData pd, int exp = 0, int rank = 1)
        {
            var hero = DataFactoryBase.Instance.createHero(pd, pd.playerDBEntity);
            hero.heroId = HeroId;
            hero.exp = exp;
            hero.star = 1;
            hero.rank = rank;
            // The hero is stored under HeroId, which is the key that the actions look up.
            pd.heroDictionary.Add(HeroId, hero);
            return hero;
        }

        /// <summary>
        /// Skill 500 (open at rank 1) and skill 501 (open at rank 2) cost gold: 100 for level 1 to 2,
        /// 200 for 2 to 3, no row for 3 to 4. A hero of level 1 may raise them to level 3, of level
        /// 2 to level 4.
        /// </summary>
        public static void Skills()
        {
            // Both skills point at the same gold and level-limit parameter rows, 900 and 901.
            Table<HeroSkillExcelEntity, int>(
                new HeroSkillExcelEntity { id = 500, unlockRank = 1, levelUpCostItem = Gold, skillGoldParam = 900, skillLvLimitParam = 901 },
                new HeroSkillExcelEntity { id = 501, unlockRank = 2, levelUpCostItem = Gold, skillGoldParam = 900, skillLvLimitParam = 901 });
            Stream<HeroSkillParamsExcelEntity, string>(
                new HeroSkillParamsExcelEntity { skillId = 900, skillLv = 1, paramValue = 100 },
                new HeroSkillParamsExcelEntity { skillId = 900, skillLv = 2, paramValue = 200 },
                new HeroSkillParamsExcelEntity { skillId = 901, skillLv = 1, paramValue = 1 },
                new HeroSkillParamsExcelEntity { skillId = 901, skillLv = 2, paramValue = 1 },
                new HeroSkillParamsExcelEntity { skillId = 901, skillLv = 3, paramValue = 1 },
                new HeroSkillParamsExcelEntity { skillId = 901, skillLv = 4, paramValue = 2 });
        }

        /// <summary>Hero 10 has two awakening tiers: tier 1 needs rank 2, tier 2 needs two stars.</summary>
        public static void AwakenTiers()
        {
            Stream<HeroAwakenExcelEntity, string>(
                new HeroAwakenExcelEntity { heroId = HeroId, tier = 1, tierUnlock = new List<AwakenConditionData> {
                    new AwakenConditionData(AwakenCondition.HeroRank, new List<string> { "2" }) } },
                new HeroAwakenExcelEntity { heroId = HeroId, tier = 2, tierUnlock = new List<AwakenConditionData> {
                    new AwakenConditionData(AwakenCondition.HeroStar, new List<string> { "2" }) } });
        }

        /// <summary>
        /// Goes through GainItemGOP, so the test inventory is filled by the same action that a
        /// reward uses.
        /// </summary>
        public static void Give(PlayerData pd, int itemId, int quantity)
        {
            new GainItemGOP(itemId, quantity, 0f).execute(pd);
        }
    }

    /// <summary>
    /// Every test class that refills the shared static tables is in this one xUnit collection, so
    /// those tests never run in parallel with each other.
    /// </summary>
    [Collection("PlayerData tables")]
    public class ProgressActionTests
    {
        // ---- gain energy (energy item, level-up, energy purchase) ----

        [Fact]
        public void GainEnergy_CountsRegenerationFirstThenAddsPastTheCapAndReportsSuccess()
        {
            // Starts at 45 of 50 energy, with the last energy time 100 s in the past.
            var pd = ProgressWorld.NewPlayer();
            pd.playerDBEntity.currentEnergy = 45;
            // 100 s is a third of the 300 s recovery period.
            pd.playerDBEntity.energyTime = pd.synchronizedNowTime.AddSeconds(-100);

            // The action is created once, so the second execute below reuses the same instance.
            var gop = new GainEnergyGOP(10);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));
            // the same action run again adds nothing
            gop.execute(pd);

            // 100 s of regeneration (1/3 energy at 300 s each), then 10 with no clamp at 50
            Assert.Equal(55.33, pd.playerDBEntity.currentEnergy, 2);
        }

        // ---- consume item to player ----

        [Fact]
        public void ConsumeItemToPlayer_EnergyItemSpendsItemsAndGivesEnergyPerItem()
        {
            // Energy starts at 5, and the player holds 4 drinks.
            var pd = ProgressWorld.NewPlayer();
            pd.playerDBEntity.currentEnergy = 5;
            ProgressWorld.Give(pd, ProgressWorld.EnergyDrink, 4);

            // 3 drinks at 10 energy each give 5 + 30 = 35 energy, and 4 − 3 = 1 drink is left.
            Assert.Equal(GameOPResultCode.Success, new ConsumeItemToPlayerGOP(ProgressWorld.EnergyDrink, 3).execute(pd));

            Assert.Equal(1, pd.getItemQuantity(ProgressWorld.EnergyDrink));
            Assert.Equal(35, pd.playerDBEntity.currentEnergy, 2);
        }

        [Fact]
        public void ConsumeItemToPlayer_ExpItemRaisesThePlayerLevelWhichGivesEnergy()
        {
            // Energy starts at 0, so the 5 energy checked below comes only from the level-2 row's
            // energyWhenLvUp.
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.Give(pd, ProgressWorld.ExpBook, 2);

            Assert.Equal(GameOPResultCode.Success, new ConsumeItemToPlayerGOP(ProgressWorld.ExpBook, 2).execute(pd));

            Assert.Equal(0, pd.getItemQuantity(ProgressWorld.ExpBook));
            Assert.Equal(120, pd.playerDBEntity.exp);
            Assert.Equal(2, pd.playerDBEntity.levelData.level);
            Assert.Equal(5, pd.playerDBEntity.currentEnergy, 2);
        }

        /// <summary>
        /// In order, the refusal cases are: item 99 has no row; the locked drink needs level 2
        /// while the player is level 1; a SellForGold item cannot be used; and 5 drinks are asked
        /// for while 4 are held.
        /// </summary>
        [Theory]
        [InlineData(99, 1, 0, GameOPResultCode.ItemNotFound)]
        [InlineData(ProgressWorld.LockedDrink, 1, 0, GameOPResultCode.PlayerLevelIsNotEnough)]
        [InlineData(ProgressWorld.Trinket, 1, 0, GameOPResultCode.ItemCannotBeConsumed)]
        [InlineData(ProgressWorld.EnergyDrink, 5, 0, GameOPResultCode.NoSufficentItems)]
        // at the top player level the exp books are handed back, yet the use reports Success
        [InlineData(ProgressWorld.ExpBook, 2, 300, GameOPResultCode.Success)]
        public void ConsumeItemToPlayer_RefusalKeepsTheItems(int itemId, int quantity, int playerExp, GameOPResultCode expected)
        {
            // Every consumable is given 4 times, so each count can be checked against 4 after the
            // action.
            var pd = ProgressWorld.NewPlayer(playerExp);
            foreach (int id in new[] { ProgressWorld.EnergyDrink, ProgressWorld.ExpBook, ProgressWorld.Trinket, ProgressWorld.LockedDrink })
                ProgressWorld.Give(pd, id, 4);

            Assert.Equal(expected, new ConsumeItemToPlayerGOP(itemId, quantity).execute(pd));

            Assert.Equal(4, pd.getItemQuantity(ProgressWorld.EnergyDrink));
            Assert.Equal(4, pd.getItemQuantity(ProgressWorld.ExpBook));
            Assert.Equal(4, pd.getItemQuantity(ProgressWorld.LockedDrink));
            // Energy must stay at its starting 0 and exp at its starting value, even in the
            // Success case at exp 300.
            Assert.Equal(0, pd.playerDBEntity.currentEnergy, 2);
            Assert.Equal(playerExp, pd.playerDBEntity.exp);
        }

        // ---- raise skill level (with skill point refresh) ----

        [Fact]
        public void RaiseSkillLevel_RefreshesPointsThenSpendsPointsAndGoldPerLevel()
        {
            // A level-1 hero (0 exp) of rank 1 with 500 gold and 5 skill points.
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.Skills();
            var hero = ProgressWorld.AddHero(pd);
            ProgressWorld.Give(pd, ProgressWorld.Gold, 500);
            pd.playerDBEntity.skillPointQuota = 5;
            // The refresh clock is set 700 s back, which is two full 300 s periods plus 100 s.
            DateTime clock = pd.synchronizedNowTime.AddSeconds(-700);
            pd.playerDBEntity.skillRefreshTime = clock;

            // Raises skill 500 by 2 levels, from 1 to 3. That costs 100 + 200 = 300 gold, leaving
            // 500 − 300 = 200, and costs 2 skill points.
            var gop = new RaiseSkillLevelGOP(ProgressWorld.HeroId, 500, 2);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(3, hero.getSkillById(pd, 500).level);
            Assert.Equal(300, gop.totalGold);
            Assert.Equal(200, pd.getGoldValue());
            // 700 s give two points at 300 s each (5 + 2 - 2); the clock keeps the leftover 100 s
            Assert.Equal(5, pd.playerDBEntity.skillPointQuota);
            // The clock moves forward by only the 600 s that were turned into points.
            Assert.Equal(clock.AddSeconds(600), pd.playerDBEntity.skillRefreshTime);
        }

        /// <summary>
        /// In order, the cases are: no hero; skill 77 is not the hero's; 0 levels; 6 levels against
        /// 5 points; skill 501 needs rank 2; and 1 + 3 = 4 passes the level-1 hero's limit of 3.
        /// </summary>
        [Theory]
        [InlineData(false, 500, 1, 0, GameOPResultCode.HeroNotFound)]
        [InlineData(true, 77, 1, 0, GameOPResultCode.ThisHeroDoesNotHasThisSkill)]
        [InlineData(true, 500, 0, 0, GameOPResultCode.UnknownSkillLevel)]
        [InlineData(true, 500, 6, 0, GameOPResultCode.SkillPointIsNotEnough)]
        [InlineData(true, 501, 1, 0, GameOPResultCode.SkillIsNotUnlock)]
        [InlineData(true, 500, 3, 0, GameOPResultCode.SkillCannotExceedMaxLevel)]
        // a level-2 hero may reach skill level 4, but no gold row prices level 3 to 4
        [InlineData(true, 500, 3, 100, GameOPResultCode.UnknownSkillLevel)]
        [InlineData(true, 500, 2, 0, GameOPResultCode.NoSufficentGold, 250)]
        public void RaiseSkillLevel_RefusalTakesNoPointsNorGold(bool hasHero, int skillId, int quantity, int heroExp,
            GameOPResultCode expected, int gold = 500)
        {
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.Skills();
            HeroDBEntity hero = hasHero ? ProgressWorld.AddHero(pd, heroExp) : null;
            ProgressWorld.Give(pd, ProgressWorld.Gold, gold);
            pd.playerDBEntity.skillPointQuota = 5;
            // The refresh clock is set to now, so no points are added and the quota must stay at
            // exactly 5.
            pd.playerDBEntity.skillRefreshTime = pd.synchronizedNowTime;

            Assert.Equal(expected, new RaiseSkillLevelGOP(ProgressWorld.HeroId, skillId, quantity).execute(pd));

            Assert.Equal(gold, pd.getGoldValue());
            Assert.Equal(5, pd.playerDBEntity.skillPointQuota);
            // Skill 500 is checked even when skill 77 or 501 was asked for, to show that no skill
            // level changed.
            if (hasHero) Assert.Equal(1, hero.getSkillById(pd, 500).level);
        }

        // ---- hero awaken (unlock the next tier) ----

        [Fact]
        public void HeroAwakeUnlock_RaisesTheTierWhenTheNextTiersConditionsHold()
        {
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.AwakenTiers();
            // Rank 2 meets the only condition of tier 1.
            var hero = ProgressWorld.AddHero(pd, rank: 2);

            var gop = new HeroAwakeUnlockGOP(ProgressWorld.HeroId);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            // The tier goes from 0 to 1, and the action keeps both the old and the new tier.
            Assert.Equal(1, hero.awakenTier);
            Assert.Equal(0, gop.oldTier);
            Assert.Equal(1, gop.newTier);
        }

        [Theory]
        // tier 1 needs rank 2
        [InlineData(true, 0, GameOPResultCode.NotMeetAwakenCondition)]
        // tier 2 is the hero's last
        [InlineData(true, 2, GameOPResultCode.HasReachMaxAwakenTimes)]
        [InlineData(false, 0, GameOPResultCode.HeroNotFound)]
        public void HeroAwakeUnlock_RefusalKeepsTheTier(bool hasHero, int tier, GameOPResultCode expected)
        {
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.AwakenTiers();
            // A rank-1 hero fails tier 1's rank-2 condition. At tier 2 there is no further row to
            // move to.
            HeroDBEntity hero = hasHero ? ProgressWorld.AddHero(pd, rank: 1) : null;
            if (hasHero) hero.awakenTier = tier;

            // The same action run again is refused again.
            var gop = new HeroAwakeUnlockGOP(ProgressWorld.HeroId);
            Assert.Equal(expected, gop.execute(pd));
            Assert.Equal(expected, gop.execute(pd));
            if (hasHero) Assert.Equal(tier, hero.awakenTier);
        }

        [Fact]
        public void HeroAwakeUnlock_AHeroWithNoAwakeningRowsIsRefusedAsAtItsLastTier()
        {
            var pd = ProgressWorld.NewPlayer();
            ProgressWorld.AwakenTiers();
            // Built by hand instead of through AddHero, because AddHero always uses HeroId. Hero
            // 11 has no awakening rows.
            var hero = DataFactoryBase.Instance.createHero(pd, pd.playerDBEntity);
            hero.heroId = 11;
            pd.heroDictionary.Add(11, hero);

            Assert.Equal(GameOPResultCode.HasReachMaxAwakenTimes, new HeroAwakeUnlockGOP(11).execute(pd));
        }
    }
}
