/*
 * Runs game operations directly against an offline PlayerData and asserts both the result code and
 * the state they leave. ShopWorld builds each scenario: it makes the player, fills the campaign,
 * event, gacha, arena and awaken rows, and returns the player or the record a test then edits.
 * Each test then calls an operation's execute, and sometimes its check first. Success cases trace
 * what was spent and given. Refusal theories change one input from a passing setup and assert that
 * currencies, counters and records are left as they were. ShopStartTests instead drives the hall's
 * shop button through the game singletons.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Setup for the shop, event and arena actions, over the offline PlayerData and the campaign
    /// tables of CampaignWorld (level 1 player; VIP 1 at 100 diamonds bought).
    /// </summary>
    static class ShopWorld
    {
        /// <summary>
        /// The campaign of CampaignWorld with stage 1 cleared at the given stars, three stars at
        /// most, 20 energy and three keys; stage 2 (5 energy and a key to win, 30 exp, 3 plays)
        /// has no waves and gives 50 gold the first time it is won with three stars.
        /// </summary>
        public static PlayerData Campaign(int stars1 = 3, int stars2 = 0)
        {
            // The added MAXIMUM_STAR_OF_CAMPAIGN_STAGE row caps stars at three; the replay
            // theory's three-star bonus cases rely on that cap.
            var param = new List<ParamExcelEntity>(CampaignWorld.CampaignParams) { CampaignWorld.P("MAXIMUM_STAR_OF_CAMPAIGN_STAGE", "3") };
            var pd = CampaignWorld.NewPlayer(param.ToArray());
            Tables.Table<MissionExcelEntity, int>();
            CampaignWorld.Campaign(pd, stars1, stars2);
            // Clears the wave list of every stage row in the table, not only S2's, after
            // CampaignWorld.Campaign has set up the stars.
            foreach (CampaignStageExcelEntity stage in CampaignStageExcelManager.Instance.GetTable.Values)
                stage.stageWaveIdList = new List<int>();
            // S2's clear bonus becomes 50 gold. The replay theory expects exactly this amount when
            // two stars are raised to three, and 0 on any later three-star win.
            CampaignStageExcelManager.Instance.GetDataByID(CampaignWorld.S2).clearBonusItems = CampaignWorld.Items(CampaignWorld.Gold, 50);
            // Energy is set after the campaign is built. A victory at S2 costs 5, so 20 leaves the
            // 15 the first victory test asserts, and the refusal row with 4 gets
            // EnergyIsNotEnough.
            pd.playerDBEntity.currentEnergy = 20;
            // One victory spends one key, so three leave the 2 the first victory test asserts.
            CampaignWorld.Give(pd, CampaignWorld.Key, 3);
            return pd;
        }

        public static int Quota(PlayerData pd, string stageId)
        {
            // Reads the remaining plays through campaignQuotaContainer.getData, which takes the
            // stage row and the player. For example, S2 starts at 3 plays and one victory leaves
            // 2.
            return pd.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID(stageId), pd).quota;
        }

        /// <summary>
        /// These keys are the event rows built by Events and the ids the tests pass as xop; 99
        /// matches none of them and gives XOperationNotFound.
        /// </summary>
        public const int DailyOp = 20, GiftOp = 30, OtherOp = 40, ClosedOp = 41;

        /// <summary>
        /// Live events: 20 a daily sign-in (day 1: 100 gold, doubled from VIP 1; day 2: 10 diamonds,
        /// never doubled); 30 a gift shop (gift 301 sells gift 3001 for 20 diamonds, twice per
        /// player; 302 sells 3002, only from level 2; 303 sells 3003, once per server); 40 an item
        /// exchange; 41 a closed gift shop. The gacha "G" is open (XOpEnable where asked) with one
        /// free draw given once (2000-01-01) and an hour between free draws.
        /// </summary>
        public static PlayerData Events(GachaEnableMode gachaMode = GachaEnableMode.AlwaysEnable)
        {
            var pd = CampaignWorld.NewPlayer();
            // The array is only a way to read each manager's Instance before the rows below are
            // set; GC.KeepAlive does nothing else with it.
            GC.KeepAlive(new object[] { XOperation_DailyManager.Instance, XOperation_GiftManager.Instance,
                GiftExcelManager.Instance, ConstraintExcelManager.Instance });
            // ClosedOp gets isEnable false through Op's third argument, which gives
            // XOperationIsNotWorking in the daily, gift and gacha refusal rows. OtherOp is an item
            // exchange, so the daily and gift operations find no day or gift row under it.
            Tables.Table<XOperationBase, int>(Op(DailyOp, XOpeartionType.ExtraDailyBonus), Op(GiftOp, XOpeartionType.BuyableGift),
                Op(OtherOp, XOpeartionType.ItemExchange), Op(ClosedOp, XOpeartionType.BuyableGift, false));
            // Day 1's "1:100" gives the 100 gold the basic sign-in test asserts, and 200 once
            // totalPurchaseDiamond is 100. Day 2's "2:10" gives 10 diamonds either way, because
            // its doubleVIPLevel is 0.
            Tables.Table<XOperation_Daily, int>(
                new XOperation_Daily { key = 201, xOp_key = DailyOp, dayCount = 1, stringNormalItem = "1:100", doubleVIPLevel = 1 },
                new XOperation_Daily { key = 202, xOp_key = DailyOp, dayCount = 2, stringNormalItem = "2:10", doubleVIPLevel = 0 });
            // Row 411 puts gift 3001 under the closed shop, so that refusal has a real gift row
            // and fails on the event alone. Key 399 has no row and gives XOperationDaily_NotDound.
            Tables.Table<XOperation_Gift, int>(
                new XOperation_Gift { key = 301, xOp_key = GiftOp, giftId = 3001 }, new XOperation_Gift { key = 302, xOp_key = GiftOp, giftId = 3002 },
                new XOperation_Gift { key = 303, xOp_key = GiftOp, giftId = 3003 }, new XOperation_Gift { key = 411, xOp_key = ClosedOp, giftId = 3001 });
            // Gift 3001 allows two per player, 3002 carries the Lv2 constraint, and 3003 allows
            // one per server. Every row costs 20 diamonds through Gift.
            Tables.Table<GiftExcelEntity, int>(
                Gift(3001, 2, 0, new List<string>()), Gift(3002, 0, 0, new List<string> { "Lv2" }), Gift(3003, 0, 1, new List<string>()));
            // The level-1 player fails this MoreThanLevel "2" row, which gives ConstraintNotMatch
            // for gift 302.
            Tables.Table<ConstraintExcelEntity, string>(new ConstraintExcelEntity
            {
                id = "Lv2", constraintType = ConstrinatType.MoreThanLevel, constraintParams = new List<string> { "2" },
            });
            // The caller chooses the enable mode. The one-hour cooldown decides the free draws in
            // the CheckGachaMode theory: a last free draw two hours old has cooled, and one 30
            // minutes old has not.
            Tables.Table<GachaExcelEntity, string>(new GachaExcelEntity
            {
                id = "G", enableRule = gachaMode, freeGachaQuota = 1, freeGachaCooldown = TimeSpan.FromHours(1),
                freeGachaRule = (DateTimeEvent)new DateTimeEventDataWithID<string>().StringToDateTimeEvent("reset:OneTime:2000-01-01 00-00-00:0-0-0-0"),
            });
            return pd;
        }

        static XOperationBase Op(int key, XOpeartionType type, bool enabled = true)
        {
            // Working and display time strings are left empty. The enabled events pass the working
            // check in the success tests with them.
            return new XOperationBase { key = key, opeationType = type, isEnable = enabled, strWorkingTimeJudger = "", strDisplayTimeJudger = "" };
        }

        static GiftExcelEntity Gift(int id, int personal, int server, List<string> constraints)
        {
            // Every gift costs 20 diamonds paid as an item. For example, 50 diamonds leave 30
            // after a purchase, and 10 diamonds give NoSufficentDiamond.
            return new GiftExcelEntity
            {
                id = id, priceType = GiftPaymentType.ItemPaid, itemPrice = new ItemDBEntity(CampaignWorld.Diamond, 20),
                personalBuyableTime = personal, serverBuyableTime = server, constaintList = constraints,
            };
        }

        /// <summary>
        /// An arena player (teams of two, ten minutes between fights; 20 diamonds end the wait or buy
        /// the first extra fights, 40 the next).
        /// The team arena takes three teams of two, three fights a day, an hour apart.
        /// </summary>
        public static PlayerData ArenaPlayer(int arenaExp, int quota, int lastFightMinutesAgo)
        {
            // Adds a release-cooldown cost of 20 and a buy-quota price list "20:40" to
            // CampaignWorld's params. Buying fights for the first time charges the first entry.
            var pd = CampaignWorld.NewPlayer(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(CampaignWorld.CampaignParams, new[] {
                CampaignWorld.P("ARENA_RELEASE_COOLDOWN_DIAMOND_COST", "20"), CampaignWorld.P("ARENA_BUY_QUOTA_PRICE", "20:40") })));
            // VIP row 0 is edited because these players have no purchases. Three team-arena fights
            // make a player who has already fought 3 times get HyperArenaNoQuota.
            VIPExcelManager.Instance.GetDataByID(0).hyperArenaCount = 3;
            // With a one-hour wait, a last attack 2 hours ago passes and one half an hour ago
            // gives HyperArenaFightAttckTimeLimit.
            VIPExcelManager.Instance.GetDataByID(0).hyperArenaCd = TimeSpan.FromHours(1);
            // With a ten-minute wait, a last fight 20 minutes ago passes and one 5 minutes ago
            // gives ArenaFightIsOnCooldown.
            VIPExcelManager.Instance.GetDataByID(0).arenaCooldown = TimeSpan.FromMinutes(10);
            // Callers pass 0 for a just-started arena and -1 where they expect ArenaIsNotStartYet.
            pd.playerDBEntity.arenaExp = arenaExp;
            pd.playerDBEntity.arenaQuota = quota;
            // The stored time is the moment lastFightMinutesAgo before synchronizedNowTime. With 5
            // minutes ago and the ten-minute wait, getNextArenaFightCooldown reports about 5
            // minutes left.
            pd.playerDBEntity.arenaCooldown = pd.synchronizedNowTime.AddMinutes(-lastFightMinutesAgo);
            return pd;
        }

        /// <summary>Three teams of two, as the team arena sends them (one team of six heroes).</summary>
        public static HeroTeamDBEntity SixHeroes()
        {
            // Six ids go into one team. The team-arena refusal row removes heroes until two
            // remain, which gives HeroPerTeamNotMatched.
            return CampaignWorld.Team(10, 11, 12, 13, 14, 15);
        }

        /// <summary>
        /// Hero 10 owns awakening tier 1 at the given level and rank (level 3 and rank 2 are the
        /// tops). A level-up costs 10 x (level + 1) keys, a rank-up 10 x (rank + 1) gold; the tier
        /// asks the given hero rank (the hero has rank 1) before a rank-up.
        /// </summary>
        public static HeroAwakenEquipDBEntity Awaken(PlayerData pd, int level, int rank, int tierNeedsHeroRank = 1)
        {
            GC.KeepAlive(new object[] { HeroAwakenExcelManager.Instance, AwakenMaterialExcelManager.Instance, AwakenQuantityExcelManager.Instance });
            // MAX_AWAKEN_LEVEL 3 makes level 3 give ReachMaxLevel, and MAX_AWAKEN_RANK 2 makes
            // rank 2 give ReachMaxRank.
            Tables.Table<ParamExcelEntity, string>(CampaignWorld.P("ITEM_GOLD_ID", "1"), CampaignWorld.P("ITEM_DIAMOND_ID", "2"),
                CampaignWorld.P("MAX_AWAKEN_LEVEL", "3"), CampaignWorld.P("MAX_AWAKEN_RANK", "2"));
            Tables.Table<HeroExcelEntity, int>(new HeroExcelEntity { id = CampaignWorld.HeroA, isOpen = true });
            // The single tier-1 unlock condition compares against the hero's rank, which is set to
            // 1 below. Passing 2 gives NotMeetAwakenCondition.
            Tables.Stream<HeroAwakenExcelEntity, string>(new HeroAwakenExcelEntity
            {
                heroId = CampaignWorld.HeroA, tier = 1, material = "M", tierUnlock = new List<AwakenConditionData> {
                    new AwakenConditionData(AwakenCondition.HeroRank, new List<string> { tierNeedsHeroRank.ToString() }) },
            });
            // Level-ups draw on the Key item and rank-ups on the Gold item, and both take their
            // quantity from row "Q". The material row's rank is the equip's rank.
            Tables.Table<AwakenMaterialExcelEntity, string>(new AwakenMaterialExcelEntity
            {
                id = "M", rank = rank, levelUpmaterial1 = CampaignWorld.Key.ToString(), levelUpmaterial1Quntity = "Q",
                rankMaterial1 = CampaignWorld.Gold.ToString(), rankMaterial1Quantitiy = "Q",
            });
            // Traced through the formula: a level-up from level 1 needs 10 x 2 = 20 keys, so 25
            // keys leave 5 and 19 are refused. A rank-up from rank 1 needs 10 x 2 = 20 gold.
            Tables.Table<AwakenQuantityExcelEntity, string>(new AwakenQuantityExcelEntity
            {
                id = "Q", multiplier = 10, baseHasLevel = true, baseConstant = 0, IndexConstant = 1,
            });
            // The factory's hero gets its id, star and rank set before it is added. Clearing
            // heroDictionary afterwards gives HeroNotFound.
            var hero = DataFactoryBase.Instance.createHero(pd, pd.playerDBEntity);
            hero.heroId = CampaignWorld.HeroA;
            hero.star = 1;
            hero.rank = 1;
            var equip = new HeroAwakenEquipDBEntity { tier = 1, Level = level, rank = rank };
            // The equip goes under tier 1, the tier both awaken operations are given. It is
            // returned so that tests can read Level and rank after execute.
            hero.awakenDic[1] = equip;
            pd.heroDictionary.Add(hero.heroId, hero);
            return equip;
        }

        /// <summary>The player's record of gacha "G" under event 0, as a past check left it.</summary>
        public static GachaTimeDBEntity GachaRecord(PlayerData pd, bool firstTime, DateTime lastFree, DateTime updated)
        {
            // The record is keyed by event 0, the second argument every CheckGachaModeGOP in these
            // tests receives.
            var record = DataFactoryBase.Instance.CreateGacha(pd, pd.playerDBEntity);
            record.gachaId = "G";
            record.isFirstTime = firstTime;
            record.freeCooldownTime = lastFree;
            record.latestUpdateTime = updated;
            // Replaces the whole per-event dictionary for "G", so only this record exists for the
            // gacha.
            pd.gachaDictionary["G"] = new Dictionary<int, GachaTimeDBEntity> { { 0, record } };
            return record;
        }
    }

    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so these tests do not overlap while
    /// they change the shared manager rows.
    /// </summary>
    [Collection("PlayerData tables")]
    public class ShopAndArenaActionTests
    {
        // ---- campaign stage: victory (as the battle result screen runs it) ----

        [Fact]
        public void VictoryCampaignStage_RecordsStarsSpendsTheVictoryCostAndGivesTheExp()
        {
            // With the defaults, S1 is cleared at three stars and S2 has none, so S2 is the stage
            // being won here.
            var pd = ShopWorld.Campaign();
            // The three booleans are win, co-op guest and a third flag that every test leaves
            // false.
            var gop = new VictoryCampaignStageGOP(CampaignWorld.S2, 2, CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB), true, false, false);

            // A first win on S2 reports SuccessAndIsCurrentStage; the replays below report plain
            // Success.
            Assert.Equal(GameOPResultCode.SuccessAndIsCurrentStage, gop.execute(pd));

            Assert.Equal(2, pd.starContainer.getData(CampaignWorld.S2, pd).star);
            Assert.Equal(2, pd.getItemQuantity(CampaignWorld.Star));
            // The last argument is xUnit's decimal precision: 20 energy minus the 5 the victory
            // costs is compared to one decimal place.
            Assert.Equal(15, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(2, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(2, ShopWorld.Quota(pd, CampaignWorld.S2));
            // The exp is given even though two stars earn no clear bonus.
            Assert.Equal(30, pd.playerDBEntity.exp);
            // not three stars: no clear bonus
            Assert.Equal(0, pd.getGoldValue());
        }
            [Theory]
        // two stars raised to three: one more star item and the three-star bonus
        [InlineData(2, 3, 3, 3, 50)]
        // the three-star bonus is given once
        [InlineData(3, 3, 3, 3, 0)]
        // a worse result keeps the best stars
        [InlineData(3, 1, 3, 3, 0)]
        public void VictoryCampaignStage_ReplayCountsOnlyTheStarsGainedAndTheFirstThreeStarBonus(int before, int stars, int kept, int starItems, int gold)
        {
            var pd = ShopWorld.Campaign(stars2: before);
            // The star items match the stars already held. For example, with before 2 and 3 stars
            // the stage keeps 3, the items go from 2 to 3, and the first three-star win pays 50
            // gold.
            CampaignWorld.Give(pd, CampaignWorld.Star, before);

            var gop = new VictoryCampaignStageGOP(CampaignWorld.S2, stars, CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB), true, false, false);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(kept, pd.starContainer.getData(CampaignWorld.S2, pd).star);
            Assert.Equal(starItems, pd.getItemQuantity(CampaignWorld.Star));
            Assert.Equal(gold, pd.getGoldValue());
            // Each replay gives the full 30 exp, whatever stars it earned.
            Assert.Equal(30, pd.playerDBEntity.exp);
        }

        [Theory]
        [InlineData(CampaignWorld.S2, 0, 2, true, 3, 20, 3, false, GameOPResultCode.NotReachThisCampaignStage)]
        [InlineData(CampaignWorld.S2, 3, 0, true, 3, 20, 3, false, GameOPResultCode.NoHeroSelected)]
        // a story stage is won only while it is the current one
        [InlineData(CampaignWorld.S1, 3, 2, true, 3, 20, 3, false, GameOPResultCode.NotMatchEnteringCampaignStage)]
        [InlineData(CampaignWorld.S2, 3, 2, true, 0, 20, 3, false, GameOPResultCode.ThisStageHasNoQuotaToPlayable)]
        [InlineData(CampaignWorld.S2, 3, 2, true, 3, 4, 3, false, GameOPResultCode.EnergyIsNotEnough)]
        // a lost fight, and a win without the victory key, cost and give nothing
        [InlineData(CampaignWorld.S2, 3, 2, false, 3, 20, 3, false, GameOPResultCode.SuccessAndIsCurrentStage)]
        [InlineData(CampaignWorld.S2, 3, 2, true, 3, 20, 0, false, GameOPResultCode.NoSufficentItems)]
        // a guest of a co-op room pays nothing where the stage asks no energy of guests
        [InlineData(CampaignWorld.S2, 3, 2, true, 3, 20, 3, true, GameOPResultCode.Success)]
        public void VictoryCampaignStage_RefusalLossOrGuestSpendsAndGivesNothing(string stageId, int stars1, int heroes, bool win,
            int quota, int energy, int keys, bool coopGuest, GameOPResultCode expected)
        {
            // Each row changes one input from a passing setup: S2, S1 at three stars, two heroes,
            // a win, quota 3, energy 20, keys 3 and not a guest.
            var pd = ShopWorld.Campaign(stars1);
            pd.playerDBEntity.currentEnergy = energy;
            // Deletes 3 - keys keys so that exactly keys remain; with keys 3 it deletes zero.
            new DeleteItemGOP(CampaignWorld.Key, 3 - keys).execute(pd);
            pd.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID(CampaignWorld.S2), pd).quota = quota;
            // The C# range takes the first heroes ids, so 0 gives an empty team and
            // NoHeroSelected.
            var team = CampaignWorld.Team(new[] { CampaignWorld.HeroA, CampaignWorld.HeroB }[..heroes]);

            Assert.Equal(expected, new VictoryCampaignStageGOP(stageId, 1, team, win, coopGuest, false).execute(pd));

            // These checks hold for every row, including the lost fight that returns
            // SuccessAndIsCurrentStage and the guest that returns Success.
            Assert.Equal(energy, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(keys, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(quota, ShopWorld.Quota(pd, CampaignWorld.S2));
            Assert.Equal(0, pd.playerDBEntity.exp);
            Assert.Equal(0, pd.starContainer.getData(CampaignWorld.S2, pd).star);
            Assert.Equal(0, pd.getItemQuantity(CampaignWorld.Star));
        }
            // ---- gacha draw: the mode check that BuyGachaClientRequest runs before it sends ----

        [Fact]
        public void CheckGachaMode_FirstDrawMakesTheRecordAndIsAFirstTimePaidDrawWhileTheFreeCooldownRuns()
        {
            // No gacha record exists yet, so the check has none to read.
            var pd = ShopWorld.Events();

            var gop = new CheckGachaModeGOP("G", 0);
            // The check creates the record under ["G"][0] and reports it as a first-time draw.
            Assert.Equal(GameOPResultCode.GachaModeIsFirst, gop.execute(pd));

            Assert.Equal(BuyGachaAllowType.NoMatter, gop.allowType);
            GachaTimeDBEntity record = pd.gachaDictionary["G"][0];
            Assert.Same(record, gop.gachaDB);
            Assert.True(record.isFirstTime);
            // the free draw given in 2000 is counted, though its cooldown started now
            Assert.Equal(1, record.freeQuota);
        }

        [Theory]
        [InlineData(true, true, true, true, GameOPResultCode.GachaModeIsFreeAndFirst, BuyGachaAllowType.IsFree)]
        [InlineData(false, true, true, true, GameOPResultCode.GachaModeIsFree, BuyGachaAllowType.IsFree)]
        // the free draw was taken after the last grant
        [InlineData(false, true, false, true, GameOPResultCode.GachaModeIsNormal, BuyGachaAllowType.NoMatter)]
        [InlineData(false, false, true, true, GameOPResultCode.GachaModeIsNormal, BuyGachaAllowType.NoMatter)]
        // a gacha with no free rule
        [InlineData(false, true, true, false, GameOPResultCode.GachaModeIsNormal, BuyGachaAllowType.NoMatter)]
        public void CheckGachaMode_FreeOnlyWithAGrantedDrawAfterTheCooldown(bool firstTime, bool cooled, bool granted, bool hasRule,
            GameOPResultCode expected, BuyGachaAllowType allow)
        {
            var pd = ShopWorld.Events();
            // Without a free rule the record's times no longer matter: the row expects
            // GachaModeIsNormal.
            if (!hasRule) DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID("G").freeGachaRule = null;
            DateTime now = pd.synchronizedNowTime;
            // The free draw has cooled when the last one is 2 hours old, not when it is 30 minutes
            // old. A latestUpdateTime at the minimum date precedes the 2000 grant. A date in 2001
            // follows it, so that grant is already spent.
            ShopWorld.GachaRecord(pd, firstTime, cooled ? now.AddHours(-2) : now.AddMinutes(-30),
                granted ? GameDefinitions.DATETIME_MIN_VALUE : new DateTime(2001, 1, 1));

            var gop = new CheckGachaModeGOP("G", 0);
            Assert.Equal(expected, gop.execute(pd));
            Assert.Equal(allow, gop.allowType);
        }

        [Theory]
        [InlineData("H", GachaEnableMode.AlwaysEnable, 0, GameOPResultCode.GachaIsNotFound)]
        [InlineData("G", GachaEnableMode.Disable, 0, GameOPResultCode.GachaIsNotFound)]
        [InlineData("G", GachaEnableMode.XOpEnable, 99, GameOPResultCode.XOperationNotFound)]
        [InlineData("G", GachaEnableMode.XOpEnable, ShopWorld.ClosedOp, GameOPResultCode.XOperationIsNotWorking)]
        // the rows below change the table row: VIP 1 asked, five draws at most, closed after a bonus
        [InlineData("G", GachaEnableMode.AlwaysEnable, 1, GameOPResultCode.GachaRequireHigherVipLevel)]
        [InlineData("G", GachaEnableMode.AlwaysEnable, 2, GameOPResultCode.GachaNoQuota)]
        [InlineData("G", GachaEnableMode.AlwaysEnable, 3, GameOPResultCode.GachaIsDisable)]
        [InlineData("G", GachaEnableMode.AlwaysEnable, 4, GameOPResultCode.PlayerLevelIsNotEnough)]
        public void CheckGachaMode_RefusesAMissingClosedOrSpentGacha(string gachaId, GachaEnableMode mode, int xopOrRule, GameOPResultCode expected)
        {
            var pd = ShopWorld.Events(mode);
            GachaExcelEntity row = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID("G");
            // xopOrRule is an event key only in XOpEnable mode; in AlwaysEnable mode it picks
            // which rule to change on the row.
            int xop = mode == GachaEnableMode.XOpEnable ? xopOrRule : 0;
            if (mode == GachaEnableMode.AlwaysEnable)
            {
                if (xopOrRule == 1) row.requireVIP = 1;
                if (xopOrRule == 2) row.maxGachaCount = 5;
                if (xopOrRule == 3) row.disableRule = GachaDisableRule.OneBonusDisable;
                // Closing the Gacha subsystem below level 2 leaves the level-1 player with
                // PlayerLevelIsNotEnough.
                if (xopOrRule == 4) CampaignWorld.CloseSubSystem(SubSystemType.Gacha.ToString(), 2);
            }
            // Every row shares a record whose free draw has cooled and whose grant is unspent. The
            // bonus fields below then meet maxGachaCount 5 and OneBonusDisable in their rows.
            GachaTimeDBEntity record = ShopWorld.GachaRecord(pd, false, pd.synchronizedNowTime.AddHours(-2), GameDefinitions.DATETIME_MIN_VALUE);
            record.bonusPoolTime = 5;
            record.alreadyGetOneBonus = true;

            // "H" has no row, so it gives GachaIsNotFound, as "G" does under Disable mode.
            Assert.Equal(expected, new CheckGachaModeGOP(gachaId, xop).execute(pd));
        }

        // ---- live event: daily sign-in (as XOpAquireDailyClientRequest applies the server's answer) ----

        [Fact]
        public void XOpAquireDaily_GivesTheDaysItemAndMarksTheDayTaken()
        {
            // No daily record exists before execute; the asserts read the one the operation left.
            var pd = ShopWorld.Events();

            var gop = new XOpAquireDailyGOP(ShopWorld.DailyOp, 1);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(100, pd.getGoldValue());
            Assert.Equal(1, pd.dailyRecordTable[ShopWorld.DailyOp].currentDays);
            Assert.True(pd.dailyRecordTable[ShopWorld.DailyOp].isTodaySignIn);
        }

        [Theory]
        // day 1 doubles from VIP 1
        [InlineData(1, CampaignWorld.Gold, 200)]
        // day 2 has no doubling level
        [InlineData(2, CampaignWorld.Diamond, 10)]
        public void XOpAquireDaily_AVipPlayerGetsDoubleOnlyOnDaysWithADoublingLevel(int day, int itemId, int quantity)
        {
            var pd = ShopWorld.Events();
            // Day 1 then pays 100 gold x 2 = 200. Day 2 still pays 10 diamonds, because its row
            // has no doubling level.
            pd.playerDBEntity.totalPurchaseDiamond = 100;
            // currentDays is set to day - 1 so that the requested day is the next in the row.
            DataFactoryBase.Instance.createXOperationDailyRecord(pd, ShopWorld.DailyOp).currentDays = day - 1;

            Assert.Equal(GameOPResultCode.Success, new XOpAquireDailyGOP(ShopWorld.DailyOp, day).execute(pd));

            Assert.Equal(quantity, pd.getItemQuantity(itemId));
        }

        [Theory]
        [InlineData(99, 1, false, GameOPResultCode.XOperationNotFound)]
        [InlineData(ShopWorld.ClosedOp, 1, false, GameOPResultCode.XOperationIsNotWorking)]
        [InlineData(ShopWorld.OtherOp, 1, false, GameOPResultCode.XOperationDaily_NotDound)]
        [InlineData(ShopWorld.DailyOp, 3, false, GameOPResultCode.XOperationDaily_NotDound)]
        [InlineData(ShopWorld.DailyOp, 1, true, GameOPResultCode.XOperationDaily_AlreadyGet)]
        // days are taken in a row: day 1 first
        [InlineData(ShopWorld.DailyOp, 2, false, GameOPResultCode.XOperationDaily_CannotGetThisDay)]
        public void XOpAquireDaily_RefusalGivesNothing(int xop, int day, bool signedToday, GameOPResultCode expected)
        {
            var pd = ShopWorld.Events();
            // The record is made in every row so that the currentDays assert can read it;
            // signedToday true gives XOperationDaily_AlreadyGet.
            DataFactoryBase.Instance.createXOperationDailyRecord(pd, ShopWorld.DailyOp).isTodaySignIn = signedToday;

            Assert.Equal(expected, new XOpAquireDailyGOP(xop, day).execute(pd));

            Assert.Equal(0, pd.getGoldValue());
            Assert.Equal(0, pd.getDiamondValue());
            Assert.Equal(0, pd.dailyRecordTable[ShopWorld.DailyOp].currentDays);
        }

        // ---- live event: gift shop ----

        [Fact]
        public void XOpBuyGift_PaysTheItemPriceAndCountsThePlayersAndTheServersPurchase()
        {
            var pd = ShopWorld.Events();
            CampaignWorld.Give(pd, CampaignWorld.Diamond, 50);

            // No server records are passed in; the operation exposes the count it made through
            // serverRecord.
            var gop = new XOpBuyGiftGOP(ShopWorld.GiftOp, 301, null);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            // 50 diamonds minus the 20 price leaves 30.
            Assert.Equal(30, pd.getDiamondValue());
            Assert.Equal(1, pd.personalGiftRecordTable[3001].count);
            Assert.Equal(1, gop.serverRecord.count);
            Assert.Equal(3001, gop.serverRecord.giftId);
        }

        [Theory]
        [InlineData(99, 301, 50, 0, GameOPResultCode.XOperationNotFound)]
        [InlineData(ShopWorld.ClosedOp, 411, 50, 0, GameOPResultCode.XOperationIsNotWorking)]
        [InlineData(ShopWorld.GiftOp, 399, 50, 0, GameOPResultCode.XOperationDaily_NotDound)]
        // gift 302 is sold from level 2
        [InlineData(ShopWorld.GiftOp, 302, 50, 0, GameOPResultCode.ConstraintNotMatch)]
        // the server has sold its one gift 303
        [InlineData(ShopWorld.GiftOp, 303, 50, 0, GameOPResultCode.GiftReachServerCounter)]
        [InlineData(ShopWorld.GiftOp, 301, 50, 2, GameOPResultCode.GiftReachPersonalCounter)]
        [InlineData(ShopWorld.GiftOp, 301, 10, 0, GameOPResultCode.NoSufficentDiamond)]
        public void XOpBuyGift_RefusalTakesNothingAndCountsNothing(int xop, int giftKey, int diamonds, int bought, GameOPResultCode expected)
        {
            var pd = ShopWorld.Events();
            CampaignWorld.Give(pd, CampaignWorld.Diamond, diamonds);
            // A personal record for 3001 is made with the bought count. Bought 2 reaches the cap
            // of two purchases per player.
            pd.personalGiftRecordTable[3001] = DataFactoryBase.Instance.createPersonalGiftRecord(pd, 3001);
            pd.personalGiftRecordTable[3001].count = bought;
            // Gift 3003 already has a server count of 1, its cap, so buying it gives
            // GiftReachServerCounter and the count stays 1.
            var server = new Dictionary<int, XOperation_Gift_ServerRecord> { { 3003, new XOperation_Gift_ServerRecord { giftId = 3003, count = 1 } } };

            Assert.Equal(expected, new XOpBuyGiftGOP(xop, giftKey, server).execute(pd));

            Assert.Equal(diamonds, pd.getDiamondValue());
            Assert.Equal(bought, pd.personalGiftRecordTable[3001].count);
            Assert.Equal(1, server[3003].count);
        }
        // ---- recycle merchant: turn every soul gem of a top-star hero into dust ----

        [Theory]
        // a hero at the top star (3) gives up its four soul gems, five dust each
        [InlineData(3, 4, GameOPResultCode.Success, 0, 20)]
        // below the top star the gems are kept
        [InlineData(2, 4, GameOPResultCode.NoSoulGemTransform, 4, 0)]
        [InlineData(3, 0, GameOPResultCode.NoSoulGemTransform, 0, 0)]
        public void TransformAllSoulGem_OnlyATopStarHerosGemsBecomeDust(int star, int gems, GameOPResultCode expected, int gemsLeft, int dust)
        {
            // Dust is registered as a currency item under its own id and named by
            // ITEM_SOULGEM_DUST_ID.
            const int Dust = 70;
            var pd = HeroAndItemWorld.NewPlayer();
            Tables.Table<ParamExcelEntity, string>(CampaignWorld.P("ITEM_GOLD_ID", "1"), CampaignWorld.P("ITEM_DIAMOND_ID", "2"),
                CampaignWorld.P("MAX_STAR_OF_HERO", "3"), CampaignWorld.P("DUST_PER_SOULGEM", "5"), CampaignWorld.P("ITEM_SOULGEM_DUST_ID", Dust.ToString()));
            DataWithIDManager<ItemExcelEntity, int>.Instance.AddDataByID(new ItemExcelEntity { id = Dust, itemType = ItemType.Currency }, Dust);
            HeroAndItemWorld.AddHero(pd, star: star);
            // With zero gems nothing is given, and the row expects NoSoulGemTransform.
            if (gems > 0) HeroAndItemWorld.Give(pd, HeroAndItemWorld.SoulGem, gems);

            // At star 3, which equals MAX_STAR_OF_HERO, four gems times DUST_PER_SOULGEM 5 give 20
            // dust and leave 0 gems.
            Assert.Equal(expected, new TranformAllExceedSoulGemGOP().execute(pd));

            Assert.Equal(gemsLeft, pd.getItemQuantity(HeroAndItemWorld.SoulGem));
            Assert.Equal(dust, pd.getItemQuantity(Dust));
        }

            // ---- arena: start a fight (the check before the send, the apply on the server's answer) ----

        [Fact]
        public void ArenaFight_SpendsOneFightAndStartsTheCooldown()
        {
            // The arena has started, 5 fights remain, and the last fight was 20 minutes ago, past
            // the ten-minute wait.
            var pd = ShopWorld.ArenaPlayer(0, 5, 20);
            var team = CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB);

            Assert.Equal(GameOPResultCode.Success, new ArenaFightGOP(team).check(pd));
            // check and execute together spend one fight, taking 5 to 4.
            Assert.Equal(GameOPResultCode.Success, new ArenaFightGOP(team).execute(pd));

            Assert.Equal(4, pd.playerDBEntity.arenaQuota);
            // The range allows for time passing between the fight and the read of the ten-minute
            // wait.
            Assert.InRange(pd.getNextArenaFightCooldown(), TimeSpan.FromMinutes(9), TimeSpan.FromMinutes(10));
        }

        [Theory]
        [InlineData(0, false, 0, 5, 20, GameOPResultCode.NoHeroSelected)]
        [InlineData(1, false, 0, 5, 20, GameOPResultCode.HeroPerTeamNotMatched)]
        // the arena opens at level 2
        [InlineData(2, true, 0, 5, 20, GameOPResultCode.PlayerLevelIsNotEnough)]
        [InlineData(2, false, -1, 5, 20, GameOPResultCode.ArenaIsNotStartYet)]
        [InlineData(2, false, 0, 0, 20, GameOPResultCode.ArenaFightHasNoQuota)]
        [InlineData(2, false, 0, 5, 5, GameOPResultCode.ArenaFightIsOnCooldown)]
        public void ArenaFight_RefusalSpendsNoFight(int heroes, bool closed, int arenaExp, int quota, int lastFightMinutesAgo, GameOPResultCode expected)
        {
            var pd = ShopWorld.ArenaPlayer(arenaExp, quota, lastFightMinutesAgo);
            if (closed) CampaignWorld.CloseSubSystem(SubSystemType.ArenaPage.ToString(), 2);
            // One hero gives HeroPerTeamNotMatched, because arena teams take two.
            var team = CampaignWorld.Team(new[] { CampaignWorld.HeroA, CampaignWorld.HeroB }[..heroes]);

            Assert.Equal(expected, new ArenaFightGOP(team).execute(pd));

            Assert.Equal(quota, pd.playerDBEntity.arenaQuota);
        }
        [Fact]
        public void ArenaRelaseCooldown_PaysDiamondsAndEndsTheWait()
        {
            // The last fight was 5 minutes ago, so about 5 minutes of the wait remain.
            var pd = ShopWorld.ArenaPlayer(0, 5, 5);
            CampaignWorld.Give(pd, CampaignWorld.Diamond, 25);

            // 25 diamonds minus the cost of 20 leave 5.
            Assert.Equal(GameOPResultCode.Success, new ArenaRelaseCooldownGOP().execute(pd));

            Assert.Equal(5, pd.getDiamondValue());
            Assert.True(pd.getNextArenaFightCooldown() <= TimeSpan.Zero);
            // Once the wait is released, the fight's own check passes at once.
            Assert.Equal(GameOPResultCode.Success, new ArenaFightGOP(CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB)).check(pd));
        }

        [Theory]
        [InlineData(0, 20, 25, GameOPResultCode.ArenaFightIsNotOnCooldown)]
        [InlineData(0, 5, 19, GameOPResultCode.NoSufficentDiamond)]
        [InlineData(-1, 5, 25, GameOPResultCode.ArenaIsNotStartYet)]
        public void ArenaRelaseCooldown_RefusalKeepsDiamondsAndTheWait(int arenaExp, int lastFightMinutesAgo, int diamonds, GameOPResultCode expected)
        {
            var pd = ShopWorld.ArenaPlayer(arenaExp, 5, lastFightMinutesAgo);
            CampaignWorld.Give(pd, CampaignWorld.Diamond, diamonds);
            // The wait is read before execute so that a refusal can be shown to leave it
            // unchanged, compared in minutes to one decimal place.
            TimeSpan wait = pd.getNextArenaFightCooldown();

            Assert.Equal(expected, new ArenaRelaseCooldownGOP().execute(pd));

            Assert.Equal(diamonds, pd.getDiamondValue());
            Assert.Equal(wait.TotalMinutes, pd.getNextArenaFightCooldown().TotalMinutes, 1);
        }

        [Fact]
        public void ArenaBuyQuota_AJustStartedArenaBuysFightsForDiamonds()
        {
            var pd = ShopWorld.ArenaPlayer(0, 0, 20);
            // One purchase is allowed at VIP 0, and a purchase restores arenaCount fights: from 0
            // to 5.
            VIPExcelManager.Instance.GetDataByID(0).arenaBuyCount = 1;
            VIPExcelManager.Instance.GetDataByID(0).arenaCount = 5;
            CampaignWorld.Give(pd, CampaignWorld.Diamond, 25);

            // The first entry of "20:40" is charged, so 25 diamonds leave 5.
            Assert.Equal(GameOPResultCode.Success, new ArenaBuyQuotaGOP(1).execute(pd));

            Assert.Equal(5, pd.playerDBEntity.arenaQuota);
            Assert.Equal(1, pd.playerDBEntity.arenaBuyCount);
            Assert.Equal(5, pd.getDiamondValue());
        }

            // ---- team (hyper) arena: start a fight ----

        [Fact]
        public void HyperArenaFight_CountsTheFightAndStartsItsWait()
        {
            var pd = ShopWorld.ArenaPlayer(0, 5, 20);
            pd.playerDBEntity.isHyperArena = true;
            // The last attack was 2 hours ago, past the one-hour team-arena wait.
            pd.playerDBEntity.hyperArenaAttackTime = pd.synchronizedNowTime.AddHours(-2);

            Assert.Equal(GameOPResultCode.Success, new HyperArenaFightGOP(ShopWorld.SixHeroes()).execute(pd));

            Assert.Equal(1, pd.playerDBEntity.hyperArenaAttackCount);
            // A second check right after the fight meets the one-hour wait again.
            Assert.Equal(GameOPResultCode.HyperArenaFightAttckTimeLimit, new HyperArenaFightGOP(ShopWorld.SixHeroes()).check(pd));
        }

        [Theory]
        [InlineData(2, true, 2, 0, GameOPResultCode.HeroPerTeamNotMatched)]
        [InlineData(6, false, 2, 0, GameOPResultCode.HyperArenaNotAvailable)]
        [InlineData(6, true, 0.5, 0, GameOPResultCode.HyperArenaFightAttckTimeLimit)]
        [InlineData(6, true, 2, 3, GameOPResultCode.HyperArenaNoQuota)]
        public void HyperArenaFight_RefusalCountsNothing(int heroes, bool open, double hoursSinceLast, int fought, GameOPResultCode expected)
        {
            var pd = ShopWorld.ArenaPlayer(0, 5, 20);
            pd.playerDBEntity.isHyperArena = open;
            // The row with 0.5 hours falls inside the hour; the row with 3 fights fought has used
            // all three allowed.
            pd.playerDBEntity.hyperArenaAttackTime = pd.synchronizedNowTime.AddHours(-hoursSinceLast);
            pd.playerDBEntity.hyperArenaAttackCount = fought;
            var team = ShopWorld.SixHeroes();
            while (team.heroCount() > heroes) team.heroList.Remove(System.Linq.Enumerable.First(team.heroList.Keys));

            Assert.Equal(expected, new HyperArenaFightGOP(team).execute(pd));

            Assert.Equal(fought, pd.playerDBEntity.hyperArenaAttackCount);
        }
            // ---- awaken equipment: level-up and rank-up (as their client requests run them first) ----

        [Fact]
        public void AwakenEquipLevelUp_SpendsTheLevelsMaterialAndRaisesTheLevel()
        {
            var pd = CampaignWorld.NewPlayer();
            var equip = ShopWorld.Awaken(pd, level: 1, rank: 0);
            // Level 1 to 2 costs 20 keys, so 25 leave the 5 asserted below.
            CampaignWorld.Give(pd, CampaignWorld.Key, 25);

            var gop = new AwakenEquipLevelUpGOP(CampaignWorld.HeroA, 1);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(5, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(2, equip.Level);
            Assert.Equal(0, equip.rank);
            // oldLevel and newLevel report the change from 1 to 2.
            Assert.Equal(1, gop.oldLevel);
            Assert.Equal(2, gop.newLevel);
        }

        [Fact]
        public void AwakenEquipRankUp_SpendsTheRanksMaterialRaisesTheRankAndRestartsTheLevel()
        {
            var pd = CampaignWorld.NewPlayer();
            var equip = ShopWorld.Awaken(pd, level: 3, rank: 1);
            // Rank 1 to 2 costs 20 gold, so 25 leave 5.
            CampaignWorld.Give(pd, CampaignWorld.Gold, 25);

            var gop = new AwakenEquipRankUpGop(CampaignWorld.HeroA, 1);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(5, pd.getGoldValue());
            Assert.Equal(2, equip.rank);
            // The rank-up starts the level again at 0, from 3.
            Assert.Equal(0, equip.Level);
        }
            [Theory]
        [InlineData(false, 1, 25, GameOPResultCode.HeroNotFound)]
        [InlineData(true, 3, 25, GameOPResultCode.ReachMaxLevel)]
        // level 1 to 2 needs 20 keys
        [InlineData(true, 1, 19, GameOPResultCode.NoSufficentItems)]
        public void AwakenEquipLevelUp_RefusalKeepsLevelAndMaterial(bool hasHero, int level, int keys, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer();
            // rank 0 keeps the rank-up rules out of these rows; only the hero, the level and the
            // keys vary.
            var equip = ShopWorld.Awaken(pd, level, rank: 0);
            if (!hasHero) pd.heroDictionary.Clear();
            CampaignWorld.Give(pd, CampaignWorld.Key, keys);

            Assert.Equal(expected, new AwakenEquipLevelUpGOP(CampaignWorld.HeroA, 1).execute(pd));

            Assert.Equal(keys, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(level, equip.Level);
        }

        [Theory]
        [InlineData(false, 3, 1, 1, 25, GameOPResultCode.HeroNotFound)]
        [InlineData(true, 2, 1, 1, 25, GameOPResultCode.AwakenLevelNotEnough)]
        [InlineData(true, 3, 2, 1, 25, GameOPResultCode.ReachMaxRank)]
        // the tier asks a hero of rank 2
        [InlineData(true, 3, 1, 2, 25, GameOPResultCode.NotMeetAwakenCondition)]
        // rank 1 to 2 needs 20 gold
        [InlineData(true, 3, 1, 1, 19, GameOPResultCode.NoSufficentItems)]
        public void AwakenEquipRankUp_RefusalKeepsRankLevelAndMaterial(bool hasHero, int level, int rank, int needsHeroRank, int gold, GameOPResultCode expected)
        {
            // A level of 2 gives AwakenLevelNotEnough, since these rows pass when the level is 3,
            // the top.
            var pd = CampaignWorld.NewPlayer();
            var equip = ShopWorld.Awaken(pd, level, rank, needsHeroRank);
            if (!hasHero) pd.heroDictionary.Clear();
            CampaignWorld.Give(pd, CampaignWorld.Gold, gold);

            Assert.Equal(expected, new AwakenEquipRankUpGop(CampaignWorld.HeroA, 1).execute(pd));

            Assert.Equal(gold, pd.getGoldValue());
            Assert.Equal(rank, equip.rank);
            Assert.Equal(level, equip.Level);
        }
    }
}

namespace Game.Tests
{
    /// <summary>
    /// Shares the GameSingletons collection so that it does not run in parallel with other hall
    /// tests.
    /// </summary>
    [Collection("GameSingletons")]
    public class ShopStartTests
    {
        /// <summary>
        /// The hall's shop button (Shop_OnClick) opens the shop on the basic merchant of the param
        /// table; with no stock recorded the merchant is due a restock, so the shop asks the server
        /// for it and shows the stock when it comes (offline nothing comes: the shop stays empty).
        /// </summary>
        [Fact]
        public void ShopButton_OpensTheBasicMerchantAndAsksForItsStock()
        {
            using (HallStart.ToHall())
            {
                // Calls the button handler directly rather than tapping through the Player
                // program.
                UI_MainPagePanel.Instance.Shop_OnClick();

                Assert.True(UI_ShopPanel.Instance.m_isShow);
                Assert.Equal("BasicMerchant", Dorvimex.Game.Utilities.GameDefinitions.Instance.BASIC_MERCHANT_ID);
                // A fresh check at the synchronized time reports SuccessAndMerchantRefreshed, the
                // restock the shop asks the server for.
                var check = new CheckMerchantGOP("BasicMerchant", DataManager.Instance.GetPlayerData.synchronizedNowTime);
                Assert.Equal(GameOPResultCode.SuccessAndMerchantRefreshed, check.execute(DataManager.Instance.GetPlayerData));
                // Offline the server never answers, so the panel holds no merchant.
                Assert.Null(UI_ShopPanel.Instance.GetMerchant());
            }
        }
    }
}
