/*
 * Tests the roulette, guardian chest, period bonus and profile actions on the offline PlayerData
 * of CampaignWorld. SocialWorld builds one player per feature: it refills that feature's tables,
 * edits the VIP 0 row where caps matter, and places records such as chest charges or owned periods
 * directly in the player's tables. Each test then runs one action, or for BuyPeriod only check,
 * and compares the result code with the gold, diamonds, counters and records that should or should
 * not have changed. Refusal cases check that nothing was charged or counted.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Setup for the roulette, guardian chest, period bonus and guild actions, over the offline
    /// PlayerData of CampaignWorld (VIP 0).
    /// </summary>
    static class SocialWorld
    {
        /// <summary>
        /// The only wheel id in the roulette table. Any other id, such as "X", has no row.
        /// </summary>
        public const string Wheel = "W";

        /// <summary>
        /// Wheel "W" (always on, no timed resets): draws cost 10 then 20 gold, the alternative price
        /// 3 diamonds, resets 5 then 8 diamonds; VIP 0 may draw twice and reset once.
        /// </summary>
        public static PlayerData Roulette(int gold, int diamonds)
        {
            var pd = CampaignWorld.NewPlayer();
            // Edits the VIP 0 row that the manager returns, so that the draw and reset caps apply
            // to the player created just above.
            var vip = VIPExcelManager.Instance.GetDataByID(0);
            vip.routelleMaxCount = 2;
            vip.routelleResetMaxCount = 1;
            // The empty event lists mean that only RefreshSingleRouletteGOP calls change the
            // wheel, not the passing of time.
            Tables.Table<RouletteExcelEntity, string>(new RouletteExcelEntity
            {
                id = Wheel, enableRule = GachaEnableMode.AlwaysEnable,
                price = CampaignWorld.Items(CampaignWorld.Gold, 10, CampaignWorld.Gold, 20),
                alternativePrice = new ItemDBEntity(CampaignWorld.Diamond, 3),
                resetPrice = CampaignWorld.Items(CampaignWorld.Diamond, 5, CampaignWorld.Diamond, 8),
                autoResetTime = new DateTimeEventList(), functionUpdateTime = new DateTimeEventList(),
            });
            CampaignWorld.Give(pd, CampaignWorld.Gold, gold);
            CampaignWorld.Give(pd, CampaignWorld.Diamond, diamonds);
            return pd;
        }

        /// <summary>
        /// Returns the first record kept for wheel "W". That record exists only after an action on
        /// the wheel has run for this player.
        /// </summary>
        public static RouletteDBEntity Record(PlayerData pd)
        {
            return pd.rouletteDictionary[Wheel][0];
        }

        public const int Chest = 61;

        /// <summary>
        /// Guardian chest group 61 charges once an hour (VIP 0: ratio 100 %, at most 3 charges).
        /// Sub 1 (always reached) gives 10 gold at a fixed 107 % per charge, rounded down; sub 2 needs a finished
        /// daily mission.
        /// </summary>
        public static PlayerData GuardianChest()
        {
            var pd = CampaignWorld.NewPlayer();
            GC.KeepAlive(GuardianChestSubExcelManager.Instance);
            var vip = VIPExcelManager.Instance.GetDataByID(0);
            // At most 3 stored charges. A ratio of 100 leaves the one-hour base period unchanged,
            // so 2.5 hours give 2 charges.
            vip.guardianChestMaxCount = 3;
            vip.guardianChestRechargeRatio = 100;
            Tables.Table<GuardianChestGroupExcelEntity, int>(new GuardianChestGroupExcelEntity
            {
                groupId = Chest, rechargeBaseTime = TimeSpan.FromHours(1),
            });
            // Sub 1 is reached with no mission (requirement True). Sub 2 needs one finished daily
            // mission, and the fresh player has none.
            Tables.Stream<GuardianChestSubExcelEntity, string>(
                new GuardianChestSubExcelEntity
                {
                    groupId = Chest, subId = 1, missionRequireType = MissionRequireType.True, requireParams = new List<string>(),
                    requireCount = 1, gainItemList = CampaignWorld.Items(CampaignWorld.Gold, 10), gainItemRatio = new FloatRange(107, 107),
                },
                new GuardianChestSubExcelEntity
                {
                    groupId = Chest, subId = 2, missionRequireType = MissionRequireType.FinishDailyMissionCount, requireParams = new List<string>(),
                    requireCount = 1, gainItemList = CampaignWorld.Items(CampaignWorld.Gold, 99), gainItemRatio = new FloatRange(100, 100),
                });
            return pd;
        }

        /// <summary>
        /// Writes the chest record directly, with the last charge set hoursSinceCharge before now,
        /// and replaces any record for the group.
        /// </summary>
        public static GuardianChestDBEntity ChestRecord(PlayerData pd, int count, double hoursSinceCharge)
        {
            var record = new GuardianChestDBEntity
            {
                chestGroupId = Chest, currentCount = count, previousChargeTime = pd.synchronizedNowTime.AddHours(-hoursSinceCharge),
            };
            pd.guardianChestTable[Chest] = record;
            return record;
        }

        public const int PeriodGift = 501, PlainGift = 502, BrokenGift = 503;

        /// <summary>
        /// Gift 501 adds period "M" (re-buyable: Strengthen) at 5 a day for 30 days; gift 502 has no
        /// period; gift 503 names a period that is not in the table. Every day of "M" gives 10
        /// diamonds per count.
        /// </summary>
        public static PlayerData Period()
        {
            // The gift and day-row managers are touched before their tables are filled.
            var pd = CampaignWorld.NewPlayer();
            GC.KeepAlive(new object[] { GiftExcelManager.Instance, PeriodBonusDaysExcelManager.Instance });
            // Each additionalPeriodBonus list is period id, count and days. Period "N" of gift 503
            // has no PeriodBonus row.
            Tables.Table<GiftExcelEntity, int>(
                new GiftExcelEntity { id = PeriodGift, additionalPeriodBonus = new List<string> { "M", "5", "30" } },
                new GiftExcelEntity { id = PlainGift, additionalPeriodBonus = new List<string>() },
                new GiftExcelEntity { id = BrokenGift, additionalPeriodBonus = new List<string> { "N", "5", "30" } });
            // Strengthen is the rebuy rule under which a rebuy after the days ran out adds 30 days
            // and sets the count to 5.
            Tables.Table<PeriodBonusExcelEntity, string>(new PeriodBonusExcelEntity { id = "M", rebuyRuleType = PeriodRebuyRuleType.Strengthen });
            // fromDay and toDay of −1 make this row pay on every day of the period.
            Tables.Stream<PeriodBonusDaysExcelEntity, int>(new PeriodBonusDaysExcelEntity
            {
                id = 1, periodId = "M", fromDay = -1, toDay = -1, gainItemList = CampaignWorld.Items(CampaignWorld.Diamond, 10),
            });
            return pd;
        }

        /// <summary>
        /// An avalibleDays of −1 marks a permanent period. The period has run out when currentDays
        /// reaches avalibleDays, for example 30 of 30.
        /// </summary>
        public static PeriodBonusDBEntity Owned(PlayerData pd, int count, int currentDays, int avalibleDays, bool takenToday = false)
        {
            var record = new PeriodBonusDBEntity
            {
                periodId = "M", count = count, currentDays = currentDays, avalibleDays = avalibleDays, isAquireToday = takenToday,
            };
            pd.periodBonusTable["M"] = record;
            return record;
        }

        // ---- profile: nickname, portrait, hall decorations ----

        public const int Background = 1, Character = 2, LockedCharacter = 3, TimedBackground = 4;

        /// <summary>
        /// Renames: the first is free, later ones cost 50 diamonds. Decorations: 1 (background) and
        /// 2 (character) are open from the start; 3 (character) is locked, 30 diamonds to unlock;
        /// 4 (background) is locked and opens by itself 2 days after registering.
        /// </summary>
        public static PlayerData Profile(int diamonds)
        {
            // Adds the rename price parameter of 50 diamonds to CampaignWorld's parameters.
            var pd = CampaignWorld.NewPlayer(CampaignWorld.P("CHANGE_NICKNAME_DIAMOND_COST", "50"));
            GC.KeepAlive(DecorationExcelManager.Instance);
            // Decoration 3 is a character that costs 30 diamonds. Decoration 4 is a background
            // that opens only after 2 days of registration.
            Tables.Table<DecorationExcelEntity, int>(
                new DecorationExcelEntity { id = Background, decorationType = DecorationType.Main_BG, startingStatus = DecorationStartingType.StartOpen },
                new DecorationExcelEntity { id = Character, decorationType = DecorationType.Main_Char, startingStatus = DecorationStartingType.StartOpen },
                new DecorationExcelEntity { id = LockedCharacter, decorationType = DecorationType.Main_Char, startingStatus = DecorationStartingType.Locked, directlyUnlockDiamond = 30 },
                new DecorationExcelEntity { id = TimedBackground, decorationType = DecorationType.Main_BG, startingStatus = DecorationStartingType.Locked, timeAfterStart = TimeSpan.FromDays(2) });
            // A known starting name, which the refusal tests check is still there.
            pd.playerDBEntity.nickname = "Old";
            CampaignWorld.Give(pd, CampaignWorld.Diamond, diamonds);
            return pd;
        }
    }

    [Collection("PlayerData tables")]
    public class SocialActionTests
    {
        // ---- roulette: buy one ----

        [Fact]
        public void BuyOneRoulette_ChargesThePriceOfTheNextDrawAndCountsIt()
        {
            // Starts with no roulette record. The first buy runs without any earlier refresh.
            var pd = SocialWorld.Roulette(gold: 100, diamonds: 0);

            Assert.Equal(GameOPResultCode.Success, new BuyOneRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd));
            Assert.Equal(GameOPResultCode.Success, new BuyOneRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd));

            Assert.Equal(70, pd.getGoldValue());
            Assert.Equal(2, SocialWorld.Record(pd).drawCounter);
        }

        /// <summary>
        /// In order, the cases are: both VIP 0 draws used; the second draw costs 20 while only 15
        /// gold is held; and wheel "X" has no row.
        /// </summary>
        [Theory]
        // both draws of VIP 0 are used
        [InlineData(SocialWorld.Wheel, 0, 2, 100, GameOPResultCode.BuyRoutelleReachMaximumCount)]
        [InlineData(SocialWorld.Wheel, 0, 1, 15, GameOPResultCode.NoSufficentGold)]
        // a wheel that cannot be refreshed is reported as not run
        [InlineData("X", 0, 0, 100, GameOPResultCode.NotExcute)]
        public void BuyOneRoulette_RefusalChargesAndCountsNothing(string wheel, int xop, int used, int gold, GameOPResultCode expected)
        {
            var pd = SocialWorld.Roulette(gold, diamonds: 0);
            // Always refreshes wheel "W" first, so that its record exists before the counter is
            // set, even when the buy targets "X".
            new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd);
            SocialWorld.Record(pd).drawCounter = used;

            Assert.Equal(expected, new BuyOneRouletteGOP(wheel, xop, false).execute(pd));

            Assert.Equal(gold, pd.getGoldValue());
            Assert.Equal(used, SocialWorld.Record(pd).drawCounter);
        }

        [Fact]
        public void BuyOneRoulette_TheAlternativePriceIgnoresTheDrawLimitAndIsNotCounted()
        {
            // The draw counter is already at the VIP 0 cap of 2.
            var pd = SocialWorld.Roulette(gold: 100, diamonds: 10);
            new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd);
            SocialWorld.Record(pd).drawCounter = 2;

            // Pays the alternative 3 diamonds, leaving 10 − 3 = 7. Gold and the draw counter are
            // not touched.
            Assert.Equal(GameOPResultCode.Success, new BuyOneRouletteGOP(SocialWorld.Wheel, 0, true).execute(pd));

            Assert.Equal(7, pd.getDiamondValue());
            Assert.Equal(100, pd.getGoldValue());
            Assert.Equal(2, SocialWorld.Record(pd).drawCounter);
        }

        // ---- roulette: refresh ----

        [Fact]
        public void RefreshRoulette_ManualResetChargesTheResetPriceOnceAndCountsIt()
        {
            var pd = SocialWorld.Roulette(gold: 0, diamonds: 20);
            // The first refresh creates the record for free, so the manual reset after it is
            // charged.
            new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd);

            var gop = new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, true);
            // The result is Success, and shouldRefreshItems tells the caller that the wheel's
            // items are redrawn.
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(15, pd.getDiamondValue());
            Assert.Equal(1, SocialWorld.Record(pd).resetCounter);
            Assert.True(gop.shouldRefreshItems);
        }

        /// <summary>
        /// In the first case the manual reset is the wheel's first refresh, so it is free, answers
        /// RouletteAutoReset, and leaves the reset counter at 0. The other cases are: the single
        /// VIP 0 reset is already used; and 4 diamonds are less than the 5 reset price.
        /// </summary>
        [Theory]
        // a wheel seen for the first time is filled for free
        [InlineData(false, 0, 20, GameOPResultCode.RouletteAutoReset)]
        [InlineData(true, 1, 20, GameOPResultCode.RouletteRefreshReachMaximumQuota)]
        [InlineData(true, 0, 4, GameOPResultCode.NoSufficentDiamond)]
        public void RefreshRoulette_ManualResetRefusedChargesNothing(bool seenBefore, int resets, int diamonds, GameOPResultCode expected)
        {
            var pd = SocialWorld.Roulette(gold: 0, diamonds: diamonds);
            if (seenBefore)
            {
                new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd);
                SocialWorld.Record(pd).resetCounter = resets;
            }

            Assert.Equal(expected, new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, true).execute(pd));

            Assert.Equal(diamonds, pd.getDiamondValue());
            Assert.Equal(resets, SocialWorld.Record(pd).resetCounter);
        }

        [Fact]
        public void RefreshRoulette_AFunctionRefreshClearsBothCountersForFree()
        {
            var pd = SocialWorld.Roulette(gold: 0, diamonds: 20);
            new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, false).execute(pd);
            var record = SocialWorld.Record(pd);
            record.drawCounter = 2;
            record.resetCounter = 1;
            // The last update is two days ago, and the one-time function event below is one day
            // ago, so the event falls between them.
            record.lastUpdateTime = pd.synchronizedNowTime.AddDays(-2);
            record.excelEntity.functionUpdateTime = (DateTimeEventList)record.excelEntity.StringToDateTimeEventList(
                "daily:OneTime:" + pd.synchronizedNowTime.AddDays(-1).ToString("yyyy-MM-dd HH-mm-ss") + ":0-0-0-0");

            // The function refresh takes priority over the paid manual reset: it answers
            // RouletteFunctionRefresh, clears both counters, and charges nothing.
            Assert.Equal(GameOPResultCode.RouletteFunctionRefresh, new RefreshSingleRouletteGOP(SocialWorld.Wheel, 0, true).execute(pd));

            Assert.Equal(0, record.drawCounter);
            Assert.Equal(0, record.resetCounter);
            Assert.Equal(20, pd.getDiamondValue());
        }

        // ---- guardian chest: take ----

        [Fact]
        public void AquireGuardianChest_PaysEveryChargeAndRestartsTheClockOfAFullChest()
        {
            var pd = SocialWorld.GuardianChest();
            // A full chest (3 of 3) whose last charge was 5 hours ago.
            var record = SocialWorld.ChestRecord(pd, count: 3, hoursSinceCharge: 5);

            var gop = new AquireGuardianChestGOP(SocialWorld.Chest, 1);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            // 3 × 10 × 107 % = 32.1, paid as 32 gold, and the count drops to 0.
            Assert.Equal(32, pd.getGoldValue());
            Assert.Equal(0, record.currentCount);
            // A full chest restarts its charge clock at about now.
            Assert.True(record.previousChargeTime > pd.synchronizedNowTime.AddMinutes(-1));
        }

        [Fact]
        public void AquireGuardianChest_AChestNotFullKeepsItsChargeClock()
        {
            var pd = SocialWorld.GuardianChest();
            // Half an hour adds no charge, so 2 charges pay 2 × 10 × 107 % = 21.4, taken as 21.
            var record = SocialWorld.ChestRecord(pd, count: 2, hoursSinceCharge: 0.5);
            DateTime clock = record.previousChargeTime;

            Assert.Equal(GameOPResultCode.Success, new AquireGuardianChestGOP(SocialWorld.Chest, 1).execute(pd));

            Assert.Equal(21, pd.getGoldValue());
            // A chest below its cap keeps its clock, so the partial hour still counts toward the
            // next charge.
            Assert.Equal(clock, record.previousChargeTime);
        }

        /// <summary>
        /// In order, the cases are: no record; sub 2 asked while only sub 1 is reached; 0 charges;
        /// and the subsystem opens at level 2 while the player is level 1.
        /// </summary>
        [Theory]
        [InlineData(false, 1, 3, 0, GameOPResultCode.GChest_DBNotFound)]
        // sub 2 is not reached yet: a claim made for it is stale
        [InlineData(true, 2, 3, 0, GameOPResultCode.GChest_SubNotTheSame)]
        [InlineData(true, 1, 0, 0, GameOPResultCode.GChest_NoQuotaCanBeAquire)]
        // the chest opens at level 2
        [InlineData(true, 1, 3, 2, GameOPResultCode.PlayerLevelIsNotEnough)]
        public void AquireGuardianChest_RefusalGivesNothing(bool hasRecord, int subId, int count, int openLevel, GameOPResultCode expected)
        {
            var pd = SocialWorld.GuardianChest();
            if (hasRecord) SocialWorld.ChestRecord(pd, count, hoursSinceCharge: 1);
            // Closes the subsystem below the given level, so the level-1 player is refused.
            if (openLevel > 0) CampaignWorld.CloseSubSystem(SubSystemType.GuardianChest.ToString(), openLevel);

            Assert.Equal(expected, new AquireGuardianChestGOP(SocialWorld.Chest, subId).execute(pd));

            Assert.Equal(0, pd.getGoldValue());
            if (hasRecord) Assert.Equal(count, pd.guardianChestTable[SocialWorld.Chest].currentCount);
        }

        [Fact]
        public void RefreshGuardianChest_AddsOneChargePerPeriodAndCarriesTheRest()
        {
            var pd = SocialWorld.GuardianChest();
            // An empty chest whose last charge was 2.5 hours ago.
            var record = SocialWorld.ChestRecord(pd, count: 0, hoursSinceCharge: 2.5);
            DateTime clock = record.previousChargeTime;

            Assert.Equal(GameOPResultCode.Success, new RefreshGuardianChestGOP().execute(pd));

            Assert.Equal(2, record.currentCount);
            // Two whole hours become charges. The clock moves forward by exactly 2 hours, so the
            // remaining half hour carries over.
            Assert.Equal(clock.AddHours(2), record.previousChargeTime);
        }

        // ---- period bonus: buy (the month card row checks it; the purchase applies it) ----

        [Fact]
        public void BuyPeriod_AFirstPurchaseGivesTheCountAndTheDays()
        {
            var pd = SocialWorld.Period();

            // dbEntiy holds the period record that the purchase created, filled from gift 501's
            // list.
            var gop = new XOPBuyPeriodGOP(SocialWorld.PeriodGift);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(5, gop.dbEntiy.count);
            Assert.Equal(30, gop.dbEntiy.avalibleDays);
            Assert.Equal("M", gop.dbEntiy.periodId);
        }

        [Fact]
        public void BuyPeriod_ARebuyAfterThePeriodRanOutAddsTheDaysAndSetsTheCount()
        {
            var pd = SocialWorld.Period();
            // Days 30 of 30: the period has run out, so a rebuy is allowed.
            var owned = SocialWorld.Owned(pd, count: 2, currentDays: 30, avalibleDays: 30);

            Assert.Equal(GameOPResultCode.Success, new XOPBuyPeriodGOP(SocialWorld.PeriodGift).execute(pd));

            Assert.Equal(5, owned.count);
            // The count is set to 5, not raised from 2 to 7. The days grow from 30 to 30 + 30 =
            // 60.
            Assert.Equal(60, owned.avalibleDays);
        }

        /// <summary>
        /// Only check is run here. An avalibleDays of 0 means no owned record is placed. The gift
        /// without a period answers SuccessButNoPeriod. A missing period row and a missing gift
        /// both answer SystemError.
        /// </summary>
        [Theory]
        // days are left on a timed period
        [InlineData(SocialWorld.PeriodGift, 10, 30, GameOPResultCode.CannotBuyPeriod)]
        // a permanent period is never bought again
        [InlineData(SocialWorld.PeriodGift, 10, -1, GameOPResultCode.CannotBuyPeriod)]
        [InlineData(SocialWorld.PlainGift, 0, 0, GameOPResultCode.SuccessButNoPeriod)]
        [InlineData(SocialWorld.BrokenGift, 0, 0, GameOPResultCode.SystemError)]
        [InlineData(999, 0, 0, GameOPResultCode.SystemError)]
        public void BuyPeriod_CheckRefusesARebuyWhileDaysAreLeft(int giftId, int currentDays, int avalibleDays, GameOPResultCode expected)
        {
            var pd = SocialWorld.Period();
            if (avalibleDays != 0) SocialWorld.Owned(pd, 1, currentDays, avalibleDays);

            Assert.Equal(expected, new XOPBuyPeriodGOP(giftId).check(pd));
        }

        // ---- period bonus: take the day's bonus ----

        [Fact]
        public void AquirePeriodBonus_GivesTheDaysItemsTimesTheCountOncePerDay()
        {
            var pd = SocialWorld.Period();
            // Day 4 of 30, with a count of 3, not yet taken today.
            var owned = SocialWorld.Owned(pd, count: 3, currentDays: 4, avalibleDays: 30);

            Assert.Equal(GameOPResultCode.Success, new AquirePeriodBonusGOP("M").execute(pd));

            // 10 diamonds × count 3 = 30. totalGainCount also grows by the count.
            Assert.Equal(30, pd.getDiamondValue());
            Assert.True(owned.isAquireToday);
            Assert.Equal(3, owned.totalGainCount);
        }

        /// <summary>
        /// In order, the cases are: no period row "Z"; a period never bought; day 30 of 30; and
        /// already taken today.
        /// </summary>
        [Theory]
        [InlineData("Z", false, 0, 30, false, GameOPResultCode.ThisMissionIsNotExist)]
        [InlineData("M", false, 0, 30, false, GameOPResultCode.HaveNotBuyPeriod)]
        [InlineData("M", true, 30, 30, false, GameOPResultCode.PeriodBonusIsExpire)]
        [InlineData("M", true, 4, 30, true, GameOPResultCode.PeriodBonusIsAquireToday)]
        // a permanent period never runs out
        [InlineData("M", true, 400, -1, false, GameOPResultCode.Success)]
        public void AquirePeriodBonus_PaysOnlyAnOwnedRunningPeriodNotYetTakenToday(string periodId, bool owned, int currentDays, int avalibleDays,
            bool takenToday, GameOPResultCode expected)
        {
            var pd = SocialWorld.Period();
            // Each owned case uses a count of 1, so a successful take pays 10 diamonds.
            if (owned) SocialWorld.Owned(pd, 1, currentDays, avalibleDays, takenToday);

            Assert.Equal(expected, new AquirePeriodBonusGOP(periodId).execute(pd));

            Assert.Equal(expected == GameOPResultCode.Success ? 10 : 0, pd.getDiamondValue());
        }

        // ---- profile: nickname ----

        [Fact]
        public void ChangeNickName_TheFirstRenameIsFreeTheNextCostsDiamonds()
        {
            var pd = SocialWorld.Profile(diamonds: 60);

            // The count sent must be the stored count plus one. The first rename sends 1 against a
            // stored 0 and is free.
            Assert.Equal(GameOPResultCode.Success, new ChangeNickNameGOP("First", 1).execute(pd));
            Assert.Equal(60, pd.getDiamondValue());
            var second = new ChangeNickNameGOP("Second", 2);
            // The second rename sends 2 and costs 50 diamonds, leaving 60 − 50 = 10. costItem
            // records the price paid.
            Assert.Equal(GameOPResultCode.Success, second.execute(pd));

            Assert.Equal("Second", pd.playerDBEntity.nickname);
            Assert.Equal(2, pd.playerDBEntity.changeNickNameCount);
            Assert.Equal(10, pd.getDiamondValue());
            Assert.Equal(50, second.costItem.quantity);
        }

        /// <summary>
        /// An empty or null name, and a name with a space, are refused before the count or the
        /// price is checked.
        /// </summary>
        [Theory]
        [InlineData("", 0, 1, 60, GameOPResultCode.NewNicknameIsEmpty)]
        [InlineData(null, 0, 1, 60, GameOPResultCode.NewNicknameIsEmpty)]
        [InlineData("A B", 0, 1, 60, GameOPResultCode.NicknameInvalidInput)]
        // a stale request: the count sent must be the stored count plus one
        [InlineData("New", 1, 1, 60, GameOPResultCode.ChangeNickNameCountNotMatch)]
        [InlineData("New", 1, 2, 49, GameOPResultCode.NoSufficentDiamond)]
        public void ChangeNickName_RefusalKeepsTheNameTheCountAndTheDiamonds(string name, int renamed, int countSent, int diamonds, GameOPResultCode expected)
        {
            var pd = SocialWorld.Profile(diamonds);
            pd.playerDBEntity.changeNickNameCount = renamed;

            Assert.Equal(expected, new ChangeNickNameGOP(name, countSent).execute(pd));

            Assert.Equal("Old", pd.playerDBEntity.nickname);
            Assert.Equal(renamed, pd.playerDBEntity.changeNickNameCount);
            Assert.Equal(diamonds, pd.getDiamondValue());
        }

        // ---- profile: portrait ----

        [Theory]
        [InlineData("shero10", "DefaultFrameName", GameOPResultCode.Success)]
        [InlineData("shero10", "", GameOPResultCode.NoNicknameOrPicNameData)]
        [InlineData(null, "DefaultFrameName", GameOPResultCode.NoNicknameOrPicNameData)]
        public void ChangePlayerPic_NeedsBothThePictureAndTheFrame(string pic, string frame, GameOPResultCode expected)
        {
            var pd = SocialWorld.Profile(diamonds: 0);
            // A known starting picture, which the failure cases and the rollback are checked
            // against.
            pd.playerDBEntity.picName = "shero11";

            // The picture is changed only when both the picture name and the frame name are given.
            var gop = new ChangePlayerPicGOP(pic, frame);
            Assert.Equal(expected, gop.execute(pd));

            Assert.Equal(expected == GameOPResultCode.Success ? "shero10" : "shero11", pd.playerDBEntity.picName);
            // a later action of the same batch failed: the rollback puts the old picture back
            gop.rollback(pd);
            Assert.Equal("shero11", pd.playerDBEntity.picName);
        }

        // ---- profile: hall decorations ----

        [Theory]
        [InlineData(DecorationType.Main_Char, SocialWorld.Character, GameOPResultCode.Success)]
        [InlineData(DecorationType.Main_Char, 99, GameOPResultCode.DecorationNotExist)]
        [InlineData(DecorationType.Main_BG, SocialWorld.Character, GameOPResultCode.DecorationTypeNotMatch)]
        [InlineData(DecorationType.Main_Char, SocialWorld.LockedCharacter, GameOPResultCode.DecorationIsNotUnlockYet)]
        public void ChangeDecoration_WearsOnlyAnUnlockedDecorationOfItsType(DecorationType type, int id, GameOPResultCode expected)
        {
            var pd = SocialWorld.Profile(diamonds: 0);
            // Cleared to 0, so that only a successful change leaves the requested id in place.
            pd.playerDBEntity.decorationCharacter = 0;

            Assert.Equal(expected, new ChangeDecorationGOP(type, id).execute(pd));

            Assert.Equal(expected == GameOPResultCode.Success ? id : 0, pd.playerDBEntity.decorationCharacter);
        }

        [Fact]
        public void UnlockDecoration_WithDiamondsPaysTheRowsPriceAndUnlocks()
        {
            var pd = SocialWorld.Profile(diamonds: 40);

            // Pays the row's 30 diamonds, leaving 40 − 30 = 10, and records the unlock as a
            // diamond unlock.
            var gop = new UnlockDecorationGOP(DecorationType.Main_Char, SocialWorld.LockedCharacter, DecorationUnlockType.DiamondUnlock);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(10, pd.getDiamondValue());
            Assert.Equal(DecorationUnlockType.DiamondUnlock, pd.decorationTable[SocialWorld.LockedCharacter].decorationUnlock);
        }

        /// <summary>
        /// The time unlock is refused after 1 day and allowed after 3, against the row's 2 days.
        /// Diamonds are never spent on it. The diamond cases are: 29 is less than 30; decoration 2
        /// is open from the start; and decoration 3 is asked for as the wrong type.
        /// </summary>
        [Theory]
        // the time unlock opens only once the row's days after registering have passed
        [InlineData(SocialWorld.TimedBackground, DecorationType.Main_BG, DecorationUnlockType.TimeUnlock, 1, 40, GameOPResultCode.DecorationIsNotUnlockYet)]
        [InlineData(SocialWorld.TimedBackground, DecorationType.Main_BG, DecorationUnlockType.TimeUnlock, 3, 40, GameOPResultCode.Success)]
        [InlineData(SocialWorld.LockedCharacter, DecorationType.Main_Char, DecorationUnlockType.DiamondUnlock, 0, 29, GameOPResultCode.NoSufficentDiamond)]
        [InlineData(SocialWorld.Character, DecorationType.Main_Char, DecorationUnlockType.DiamondUnlock, 0, 40, GameOPResultCode.DecorationAlreadyUnlock)]
        [InlineData(SocialWorld.LockedCharacter, DecorationType.Main_BG, DecorationUnlockType.DiamondUnlock, 0, 40, GameOPResultCode.DecorationTypeNotMatch)]
        public void UnlockDecoration_ByTimeOrRefused(int id, DecorationType type, DecorationUnlockType how, int daysRegistered, int diamonds, GameOPResultCode expected)
        {
            var pd = SocialWorld.Profile(diamonds);
            // Moves the registration time back, which is the only thing that the time unlock
            // checks against.
            pd.playerDBEntity.registerTime = pd.synchronizedNowTime.AddDays(-daysRegistered);

            Assert.Equal(expected, new UnlockDecorationGOP(type, id, how).execute(pd));

            Assert.Equal(diamonds, pd.getDiamondValue());
            // The decoration record is read for every case. Its unlock type equals the requested
            // way only when the unlock succeeded.
            Assert.Equal(expected == GameOPResultCode.Success, pd.decorationTable[id].decorationUnlock == how);
        }
    }
}
