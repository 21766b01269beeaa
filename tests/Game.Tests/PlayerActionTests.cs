/*
 * Tests the offline game operations by running each one's execute against a PlayerData built by
 * PlayerActionWorld, then checking the result code and the balances or counters left behind.
 * NewPlayer refills the shared static tables before creating the player, so helpers that need more
 * tables (Shop, DailyBonusPlayer, RegisterPurchasePlayer) call it before adding theirs. Each
 * refusal case also asserts that diamonds, gold or counters stay as they were.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Xunit;
using static Game.Tests.Tables;

namespace Game.Tests
{
    /// <summary>
    /// Builds an offline PlayerData as DataManager.fakeDataInitialize does, over tables filled
    /// with rows made here. The tables are static, so every test of this class refills them.
    /// </summary>
    static class PlayerActionWorld
    {
        /// <summary>
        /// Item ids of the two currencies; they match the ITEM_GOLD_ID and ITEM_DIAMOND_ID params
        /// and the item rows filled in NewPlayer.
        /// </summary>
        public const int Gold = 1, Diamond = 2;


        public static ParamExcelEntity P(string id, string value)
        {
            return new ParamExcelEntity { paramId = id, paramValue = value };
        }

        /// <summary>
        /// Builds the repeating event used as a shop's autoRefreshTime by parsing the text through
        /// StringToDateTimeEventList and casting the result.
        /// </summary>
        public static DateTimeEventList Daily()
        {
            return (DateTimeEventList)new DateTimeEventDataWithID<string>()
                .StringToDateTimeEventList("reset:EveryInterval:2000-01-01 00-00-00:1-0-0-0");
        }

        /// <summary>A shop row and the player's stock: slot 0 sells 500 gold for 30 diamonds.</summary>
        public static MerchantDBEntity Shop(PlayerData pd, MerchantExcelEntity row)
        {
            // Makes the given row the merchant table's content before the stock is created, so
            // lookups by its id find it.
            Table<MerchantExcelEntity, string>(row);
            var shop = DataFactoryBase.Instance.createMerchant(pd, pd.playerDBEntity);
            shop.merchantId = row.id;
            // Slot 0 is overwritten with fixed goods so purchase tests can trace their numbers: 50
            // diamonds minus 30 leaves 20 and adds 500 gold.
            shop.itemTable[0] = new MerchantItemDBEntity
            {
                pos = 0, soldItemId = Gold, soldItemQuantity = 500, priceItemId = Diamond, priceItemQuantity = 30,
            };
            pd.merchantDictionary[row.id] = shop;
            return shop;
        }

        public static PlayerData NewPlayer(int gold = 0, int diamond = 0)
        {
            // Installs the client factory that Shop later reaches through
            // DataFactoryBase.Instance.
            DataFactoryBase.setInstance(new ClientDataFactory());
            // Managers with their own static Instance replace the shared one when first touched.
            GC.KeepAlive(new object[] { VIPExcelManager.Instance, PlayerLevelExcelManager.Instance,
                LevelConstraintExcelManager.Instance, XOperationBaseManager.Instance, DailyBonusExcelManager.Instance });
            // The price lists are colon-separated with one price per use, as the tests expect:
            // midas use 1 costs 10, energy buy 2 costs 100, skill-point buy 1 costs 5, and a
            // cooldown release costs 30.
            Table<ParamExcelEntity, string>(
                P("ITEM_GOLD_ID", "1"), P("ITEM_DIAMOND_ID", "2"),
                P("SECONDS_TO_RECOVERY_ONE_ENERGY", "300"),
                P("MIDAS_HAND_PRICE", "10:20:40"), P("BUY_ENERGY_PRICE", "50:100"),
                P("ENERGY_INCREASE_BY_BUY_ENERGY", "60"),
                P("BUY_SKILL_POINT_PRICE", "5:15"), P("SKILL_POINT_INCREASE_BY_BUY", "10"),
                P("ARENA_RELEASE_COOLDOWN_DIAMOND_COST", "30"));
            // Filled with no rows, so level constraints and operations from earlier tests do not
            // carry over.
            Table<LevelConstraintExcelEntity, string>();
            Table<XOperationBase, int>();
            // A new player with no experience matches the level-1 row, so the tests expect an
            // energy cap of 50 and 1000 gold per midas use.
            Table<PlayerLevelExcelEntity, int>(
                new PlayerLevelExcelEntity { level = 1, totalExp = 0, maximumEnergy = 50, midasHandValue = 1000 },
                new PlayerLevelExcelEntity { level = 2, totalExp = 100, maximumEnergy = 60, midasHandValue = 2000 });
            // The VIP 0 row sets the limits the refusals hit: two midas uses, two energy buys, two
            // skill-point buys, one BasicMerchant refresh and a ten-minute arena cooldown.
            Table<VIPExcelEntity, int>(new VIPExcelEntity
            {
                level = 0, totalDiamond = 0, midasHandCount = 2, buyEnergyCount = 2, skillPointBuyCount = 2,
                maxSkillPoint = 20, arenaCooldown = TimeSpan.FromMinutes(10),
                merchantRefreshCount = new Dictionary<string, int> { { "BasicMerchant", 1 } },
            });
            Table<ItemExcelEntity, int>(
                new ItemExcelEntity { id = Gold, itemType = ItemType.Currency },
                new ItemExcelEntity { id = Diamond, itemType = ItemType.Currency });

            var pd = new PlayerData();
            // Energy recovery is counted from this time; the energy tests overwrite it to put the
            // last update in the past.
            pd.playerDBEntity.energyTime = pd.synchronizedNowTime;
            // Starting funds are given through the gain operation only when positive, so a zero
            // argument leaves the balance at 0, the value the refusal tests compare against.
            if (gold > 0) new GainItemGOP(Gold, gold, 0f).execute(pd);
            if (diamond > 0) new GainItemGOP(Diamond, diamond, 0f).execute(pd);
            return pd;
        }
    }

    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, which the shared static tables need,
    /// since each test refills them.
    /// </summary>
    [Collection("PlayerData tables")]
    public class PlayerActionTests
    {
        [Fact]
        public void MidasHand_ChargesThisUsesPriceAndGivesTheLevelsGold()
        {
            // Use 1 costs the first midas price of 10, so 100 becomes 90, and gives the level-1
            // row's 1000 gold.
            var pd = PlayerActionWorld.NewPlayer(diamond: 100);
            var gop = new UseMidasHandGOP(1);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));
            Assert.Equal(90, pd.getDiamondValue());
            Assert.Equal(1000, pd.getGoldValue());
            Assert.Equal(1, pd.playerDBEntity.midasHandCount);
        }

        /// <summary>
        /// Worked cases: asking for use 3 after 1 use skips use 2; use 3 after 2 uses passes the
        /// VIP limit of 2; use 1 with 5 diamonds cannot pay 10.
        /// </summary>
        [Theory]
        [InlineData(3, 1, 100, GameOPResultCode.MidasHandNextCountIsNotMatch)]
        [InlineData(3, 2, 100, GameOPResultCode.MidasHandReachMaximumCount)]
        [InlineData(1, 0, 5, GameOPResultCode.NoSufficentDiamond)]
        public void MidasHand_RefusesAWrongCountAUseBeyondVipAndAShortPurse(int count, int used, int diamond, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: diamond);
            pd.playerDBEntity.midasHandCount = used;
            Assert.Equal(expected, new UseMidasHandGOP(count).execute(pd));
            Assert.Equal(diamond, pd.getDiamondValue());
            Assert.Equal(0, pd.getGoldValue());
            Assert.Equal(used, pd.playerDBEntity.midasHandCount);
        }

        [Fact]
        public void BuyEnergy_ChargesThisBuysPriceAndAddsEnergy()
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 200);
            // One buy is already done, so this is buy 2, priced 100 from 50:100, and 200 diamonds
            // become 100.
            pd.playerDBEntity.buyEnergyCount = 1;
            // Energy 50 plus the 60 bought gives 110, above the level cap of 50, and the test
            // expects all of it kept.
            pd.playerDBEntity.currentEnergy = 50;
            var gop = new BuyEnergyGOP(2);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));
            Assert.Equal(100, pd.getDiamondValue());
            Assert.Equal(110, pd.playerDBEntity.currentEnergy);
            Assert.Equal(2, pd.playerDBEntity.buyEnergyCount);
        }

        [Fact]
        public void BuySkillPoint_ChargesThisBuysPriceAndAddsPoints()
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 20);
            // 3 points plus the 10 bought give 13; the first buy costs 5, so 20 diamonds become
            // 15.
            pd.playerDBEntity.skillPointQuota = 3;
            Assert.Equal(GameOPResultCode.Success, new BuySkillPointGOP(1).execute(pd));
            Assert.Equal(15, pd.getDiamondValue());
            Assert.Equal(13, pd.playerDBEntity.skillPointQuota);
            Assert.Equal(1, pd.playerDBEntity.skillPointBuyCount);
        }

        [Fact]
        public void ArenaReleaseCooldown_ChargesDiamondsAndEndsTheCooldown()
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 50);
            pd.playerDBEntity.arenaExp = 0;
            // The last fight is now, so the ten-minute VIP cooldown is running and can be released
            // for 30 diamonds, leaving 20.
            pd.playerDBEntity.arenaCooldown = pd.synchronizedNowTime;
            Assert.Equal(GameOPResultCode.Success, new ArenaRelaseCooldownGOP().execute(pd));
            Assert.Equal(20, pd.getDiamondValue());
            Assert.Equal(TimeSpan.Zero, pd.getNextArenaFightCooldown());
        }

        /// <summary>
        /// Worked cases: an arenaExp of -1 is expected to mean the arena has not started; a last
        /// fight 11 minutes ago is past the ten-minute cooldown, so nothing is left to release.
        /// </summary>
        [Theory]
        [InlineData(-1, 0, GameOPResultCode.ArenaIsNotStartYet)]
        [InlineData(0, -11, GameOPResultCode.ArenaFightIsNotOnCooldown)]
        public void ArenaReleaseCooldown_RefusesBeforeTheArenaAndWithNoCooldown(int arenaExp, int lastFightMinutesAgo, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 50);
            pd.playerDBEntity.arenaExp = arenaExp;
            pd.playerDBEntity.arenaCooldown = pd.synchronizedNowTime.AddMinutes(lastFightMinutesAgo);
            Assert.Equal(expected, new ArenaRelaseCooldownGOP().execute(pd));
            Assert.Equal(50, pd.getDiamondValue());
        }

        [Fact]
        public void CheckEnergy_WorksOutNextPointAndFullTimeFromTheLastUpdate()
        {
            var pd = PlayerActionWorld.NewPlayer();
            // Last update 150 s ago at 300 s per point gives 40 + 150/300 = 40.5 energy; the next
            // point is due 300 s after the update, and the cap of 50, ten points away, 3000 s
            // after it.
            DateTime since = pd.synchronizedNowTime.AddSeconds(-150);
            pd.playerDBEntity.energyTime = since;
            pd.playerDBEntity.currentEnergy = 40;
            var gop = new CheckEnergyGOP();
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));
            Assert.Equal(300f, gop.currentTimesPerPointBySeconds);
            Assert.Equal(40.5f, gop.currentTimeEnergy, 0.05f);
            Assert.Equal(since.AddSeconds(300), gop.nextEnergyTime);
            Assert.Equal(since.AddSeconds(3000), gop.fullEnergyTime);
        }

        [Fact]
        public void CheckEnergy_AtTheCapReportsFullNow()
        {
            var pd = PlayerActionWorld.NewPlayer();
            // At the cap of 50 the result is SuccessButFullEnergy, and both the next-point and
            // full times are expected to be now, within a second.
            pd.playerDBEntity.currentEnergy = 50;
            var gop = new CheckEnergyGOP();
            Assert.Equal(GameOPResultCode.SuccessButFullEnergy, gop.execute(pd));
            Assert.Equal(50f, gop.currentTimeEnergy);
            Assert.InRange(pd.synchronizedNowTime - gop.fullEnergyTime, TimeSpan.Zero, TimeSpan.FromSeconds(1));
            Assert.InRange(pd.synchronizedNowTime - gop.nextEnergyTime, TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void CheckEnergy_FilledWhileAwayReportsFullNow()
        {
            var pd = PlayerActionWorld.NewPlayer();
            // A day is 86400 s, or 288 points at 300 s each, so energy 40 is expected to stop at
            // the cap of 50; the expected code is still plain Success, not the full-energy one.
            pd.playerDBEntity.energyTime = pd.synchronizedNowTime.AddDays(-1);
            pd.playerDBEntity.currentEnergy = 40;
            var gop = new CheckEnergyGOP();
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));
            Assert.Equal(50f, gop.currentTimeEnergy);
            Assert.InRange(pd.synchronizedNowTime - gop.fullEnergyTime, TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// Worked cases: a required level of 5 is above the player's level 1; a shop last updated
        /// 48 hours ago is expected to refresh; with autoRefreshVIPLevel 1 above the player's VIP
        /// 0, a shop updated 2 hours ago is past its one-hour OpenTime and closed, while one
        /// updated now is open.
        /// </summary>
        [Theory]
        [InlineData(5, 0, -1, GameOPResultCode.MerchantIsNotEnableDueToLevel)]
        // a restock time has passed: the shop opens and asks the server for its new stock
        [InlineData(0, 0, -48, GameOPResultCode.SuccessAndMerchantRefreshed)]
        [InlineData(0, 0, 0, GameOPResultCode.Success)]
        [InlineData(0, 1, -2, GameOPResultCode.MerchantIsClosed)]
        [InlineData(0, 1, 0, GameOPResultCode.Success)]
        public void CheckMerchant_OpensRefreshesOrClosesByLevelVipAndTime(int requireLevel, int autoRefreshVip, int updatedHoursAgo, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer();
            var row = new MerchantExcelEntity
            {
                id = "BasicMerchant", requireLevel = requireLevel, autoRefreshVIPLevel = autoRefreshVip,
                autoRefreshTime = PlayerActionWorld.Daily(), OpenTime = TimeSpan.FromHours(1),
            };
            var now = pd.synchronizedNowTime;
            // The stock's last update is offset from the same now that is passed to
            // CheckMerchantGOP, so the hours compare exactly.
            PlayerActionWorld.Shop(pd, row).latestUpdateTime = now.AddHours(updatedHoursAgo);
            Assert.Equal(expected, new CheckMerchantGOP("BasicMerchant", now).execute(pd));
        }

        [Fact]
        public void BuyMerchantItem_PaysThePriceGivesTheGoodsAndMarksTheSlotSold()
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 50);
            var shop = PlayerActionWorld.Shop(pd, new MerchantExcelEntity { id = "BasicMerchant" });
            Assert.Equal(GameOPResultCode.Success, new BuyMerchantItemGOP("BasicMerchant", 0).execute(pd));
            Assert.Equal(20, pd.getDiamondValue());
            Assert.Equal(500, pd.getGoldValue());
            Assert.True(shop.itemTable[0].isSoldOut);
        }

        /// <summary>
        /// Worked cases: a sold-out slot; 10 diamonds, short of the 30 price; slot 1, which the
        /// test expects the new stock not to hold.
        /// </summary>
        [Theory]
        [InlineData(true, 50, 0, GameOPResultCode.MerchantItemIsSoldOut)]
        [InlineData(false, 10, 0, GameOPResultCode.NoSufficentDiamond)]
        [InlineData(false, 50, 1, GameOPResultCode.MerchantItemPosIsNotExist)]
        public void BuyMerchantItem_RefusesASoldSlotAShortPurseAndAMissingSlot(bool soldOut, int diamond, int pos, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: diamond);
            var shop = PlayerActionWorld.Shop(pd, new MerchantExcelEntity { id = "BasicMerchant" });
            shop.itemTable[0].isSoldOut = soldOut;
            Assert.Equal(expected, new BuyMerchantItemGOP("BasicMerchant", pos).execute(pd));
            Assert.Equal(diamond, pd.getDiamondValue());
            Assert.Equal(0, pd.getGoldValue());
        }

        [Fact]
        public void PayForRefreshMerchant_ChargesTheRefreshPriceAndCountsIt()
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 50);
            var shop = PlayerActionWorld.Shop(pd, new MerchantExcelEntity
            {
                id = "BasicMerchant", refreshCurrency = PlayerActionWorld.Diamond, refreshBasePrice = 10, refreshDiffPrice = 5,
            });
            // The first refresh is expected to cost the base price of 10 diamonds, so 50 becomes
            // 40 and the count goes to 1.
            Assert.Equal(GameOPResultCode.Success, new PayForRefreshMerchantGOP("BasicMerchant", 1).execute(pd));
            Assert.Equal(40, pd.getDiamondValue());
            Assert.Equal(1, shop.refreshCount);
        }

        /// <summary>
        /// Worked cases: asking for refresh 2 after none skips refresh 1; refresh 2 after 1 passes
        /// the VIP row's single BasicMerchant refresh.
        /// </summary>
        [Theory]
        [InlineData(0, 2, GameOPResultCode.MerchantRefreshCountNotMatched)]
        [InlineData(1, 2, GameOPResultCode.MerchantQuotaReachMaximumTimes)]
        public void PayForRefreshMerchant_RefusesAWrongCountAndARefreshBeyondVip(int done, int next, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer(diamond: 50);
            var shop = PlayerActionWorld.Shop(pd, new MerchantExcelEntity
            {
                id = "BasicMerchant", refreshCurrency = PlayerActionWorld.Diamond, refreshBasePrice = 10,
            });
            shop.refreshCount = done;
            Assert.Equal(expected, new PayForRefreshMerchantGOP("BasicMerchant", next).execute(pd));
            Assert.Equal(50, pd.getDiamondValue());
            Assert.Equal(done, shop.refreshCount);
        }

        [Fact]
        public void ReadMail_MarksItReadAndGivesTheAttachments()
        {
            var pd = PlayerActionWorld.NewPlayer();
            var mail = new MailDBEntity { mailKey = 7 };
            mail.giftItems.Add(new ItemDBEntity(PlayerActionWorld.Gold, 100));
            pd.mailDictionary[7] = mail;
            Assert.Equal(GameOPResultCode.Success, new ReadMailGOP(7).execute(pd));
            Assert.True(mail.isRead);
            Assert.Equal(100, pd.getGoldValue());
        }

        /// <summary>
        /// Key 7 is already read and key 8 is not in the dictionary; neither is expected to give
        /// the 100 gold.
        /// </summary>
        [Theory]
        [InlineData(7, GameOPResultCode.SuccessButMailAlreadyRead)]
        [InlineData(8, GameOPResultCode.NoMailFound)]
        public void ReadMail_GivesNothingForAReadOrMissingMail(int key, GameOPResultCode expected)
        {
            var pd = PlayerActionWorld.NewPlayer();
            var mail = new MailDBEntity { mailKey = 7, isRead = true };
            mail.giftItems.Add(new ItemDBEntity(PlayerActionWorld.Gold, 100));
            pd.mailDictionary[7] = mail;
            Assert.Equal(expected, new ReadMailGOP(key).execute(pd));
            Assert.Equal(0, pd.getGoldValue());
        }

        /// <summary>
        /// Builds a player whose day count and function time match the single bonus row; the
        /// refusal tests change one of them to hit each check.
        /// </summary>
        static PlayerData DailyBonusPlayer()
        {
            var pd = PlayerActionWorld.NewPlayer();
            // One bonus row whose year and month match the player's function time, on day count 3,
            // giving 100 gold as the normal item and 5 diamonds as the VIP item.
            Tables.Table<DailyBonusExcelEntity, int>(new DailyBonusExcelEntity
            {
                id = 1, year = 2024, month = 5, dayCount = 3,
                normalItem = new ItemDBEntity(PlayerActionWorld.Gold, 100), vipItem = new ItemDBEntity(PlayerActionWorld.Diamond, 5),
            });
            pd.playerDBEntity.playerFunctionTime = new DateTime(2024, 5, 10);
            pd.playerDBEntity.dailyBonusCount = 3;
            return pd;
        }

        [Fact]
        public void GetDailyBonus_GivesTheDaysNormalAndVipItemsOnce()
        {
            var pd = DailyBonusPlayer();
            // Both items are expected at VIP 0, 100 gold and 5 diamonds, and the normal bonus is
            // marked as taken.
            Assert.Equal(GameOPResultCode.Success, new GetDailyBonusGOP(2024, 5, 3).execute(pd));
            Assert.Equal(100, pd.getGoldValue());
            Assert.Equal(5, pd.getDiamondValue());
            Assert.True(pd.playerDBEntity.isNormalDailyBonusGot);
        }

        /// <summary>
        /// Worked cases: month 4 differs from the row's month 5; a day count of 2 does not reach
        /// the claimed day 3; a bonus already marked as taken.
        /// </summary>
        [Theory]
        [InlineData(4, 3, false, GameOPResultCode.CannotGetDailyBonusOfThisMonth)]
        [InlineData(5, 2, false, GameOPResultCode.CannotGetDailyBonusOfThisDayCount)]
        [InlineData(5, 3, true, GameOPResultCode.DailyBonusAlreadTaken)]
        public void GetDailyBonus_RefusesAnotherMonthAnotherDayAndASecondClaim(int month, int day, bool got, GameOPResultCode expected)
        {
            var pd = DailyBonusPlayer();
            pd.playerDBEntity.dailyBonusCount = day;
            pd.playerDBEntity.isNormalDailyBonusGot = got;
            Assert.Equal(expected, new GetDailyBonusGOP(2024, month, 3).execute(pd));
            Assert.Equal(0, pd.getGoldValue());
        }

        // ---- register purchase: the check that the hall's button runs before it opens the offer ----

        static PlayerData RegisterPurchasePlayer(int registeredDaysAgo)
        {
            var pd = PlayerActionWorld.NewPlayer();
            // The register offer is sold for seven days after registering; the cash row is of
            // another payment type.
            Tables.Table<PaymentExcelEntity, string>(
                new PaymentExcelEntity { id = "reg", paymentType = PaymentType.RegisterPurchase, timeAfterRegister = TimeSpan.FromDays(7) },
                new PaymentExcelEntity { id = "cash", paymentType = PaymentType.CashToDiamond });
            pd.playerDBEntity.registerTime = pd.synchronizedNowTime.AddDays(-registeredDaysAgo);
            return pd;
        }

        /// <summary>
        /// Worked cases: 6 days is within the 7; an id with no payment row; a row that is not a
        /// register purchase; 8 days is past the window.
        /// </summary>
        [Theory]
        [InlineData("reg", 6, false, GameOPResultCode.Success)]
        [InlineData("none", 6, false, GameOPResultCode.PaymentIsNotExist)]
        [InlineData("cash", 6, false, GameOPResultCode.RegisterPurchaseIsNotFound)]
        // bought once already
        [InlineData("reg", 6, true, GameOPResultCode.RegisterPurchaseAlreadyGet)]
        // sold for seven days after registering
        [InlineData("reg", 8, false, GameOPResultCode.RegisterPurchaseTimeIsOver)]
        public void CheckRegisterPurchase_SellsTheOfferOnceWithinItsTimeAfterRegistering(string paymentId, int registeredDaysAgo, bool bought, GameOPResultCode expected)
        {
            var pd = RegisterPurchasePlayer(registeredDaysAgo);
            // Any log entry under the offer's id, even an empty list, is expected to count as
            // already bought.
            if (bought) pd.logPaymentTable["reg"] = new List<LogPaymentDBEntity>();
            Assert.Equal(expected, new CheckRegisterPurchaseGOP(paymentId).execute(pd));
        }
    }
}
