using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Xunit;
using static Game.Tests.Tables;

namespace Game.Tests
{
    /// <summary>
    /// An offline PlayerData built as DataManager.fakeDataInitialize builds it, over tables filled
    /// with rows made here (the tables are static, so every test refills them).
    /// Hero levels: 1 at 0 exp, 2 at 100, 3 at 250, 4 at 450, 5 at 700. Player level 1 (exp 0)
    /// allows hero level 3; player level 2 (exp 100) names hero level 9, missing from the table.
    /// </summary>
    static class HeroAndItemWorld
    {
        public const int Gold = 1, Diamond = 2, SoulGem = 20, ExpPotion = 30, LevelScroll = 31,
            Sellable = 40, EquipA = 50, EquipB = 51, EquipC = 52, Product = 60, HeroId = 10;



        static ItemExcelEntity Item(int id, ItemType type, AttributeType attr = AttributeType.None, int baseValue = 0)
        {
            var item = new ItemExcelEntity { id = id, itemType = type };
            if (attr != AttributeType.None)
                item.itemAttributesList.Add(new ItemAttribute { attributeType = attr, baseValue = baseValue });
            return item;
        }

        public static PlayerData NewPlayer(int playerExp = 0)
        {
            DataFactoryBase.setInstance(new ClientDataFactory());
            // Managers with their own static Instance register on first touch; touch them before
            // the shared DataWithIDManager instance is used, or they would replace the filled one.
            object[] managers = { HeroLevelExcelManager.Instance, PlayerLevelExcelManager.Instance,
                HeroRankExcelManager.Instance, HeroStarPriceExcelManager.Instance, HeroExcelManager.Instance,
                LevelConstraintExcelManager.Instance, HeroAwakenExcelManager.Instance, HeroEnchantExcelManager.Instance };
            Table<ParamExcelEntity, string>(
                new ParamExcelEntity { paramId = "ITEM_GOLD_ID", paramValue = "1" },
                new ParamExcelEntity { paramId = "ITEM_DIAMOND_ID", paramValue = "2" });
            Table<LevelConstraintExcelEntity, string>();
            Table<PlayerLevelExcelEntity, int>(
                new PlayerLevelExcelEntity { level = 1, totalExp = 0, maximumHeroLevel = 3 },
                new PlayerLevelExcelEntity { level = 2, totalExp = 100, maximumHeroLevel = 9 });
            Table<HeroLevelExcelEntity, int>(
                new HeroLevelExcelEntity { level = 1, totalExp = 0 },
                new HeroLevelExcelEntity { level = 2, totalExp = 100 },
                new HeroLevelExcelEntity { level = 3, totalExp = 250 },
                new HeroLevelExcelEntity { level = 4, totalExp = 450 },
                new HeroLevelExcelEntity { level = 5, totalExp = 700 });
            var product = Item(Product, ItemType.Equipment);
            product.combineMaterials.Add(Sellable, 2);
            product.combineGoldPrice = 100;
            var sellable = Item(Sellable, ItemType.SellForGold);
            sellable.sellGoldPrice = 15;
            var equipB = Item(EquipB, ItemType.Equipment);
            equipB.requireLevel = 2;
            Table<ItemExcelEntity, int>(
                Item(Gold, ItemType.Currency), Item(Diamond, ItemType.Currency),
                Item(SoulGem, ItemType.HeroSoulGem),
                Item(ExpPotion, ItemType.HeroConsumable, AttributeType.ItemIncreaseHeroExp, 100),
                Item(LevelScroll, ItemType.HeroConsumable, AttributeType.ItemIncreaseHeroLevel, 3),
                sellable, product,
                Item(EquipA, ItemType.Equipment), equipB, Item(EquipC, ItemType.Equipment));
            Table<HeroExcelEntity, int>(new HeroExcelEntity { id = HeroId, soulGemItemId = SoulGem, isOpen = true });
            Table<HeroStarPriceExcelEntity, int>(
                new HeroStarPriceExcelEntity { star = 1, addStarPrice = 10 },
                new HeroStarPriceExcelEntity { star = 2, addStarPrice = 30 });
            Stream<HeroRankExcelEntity, int>(
                new HeroRankExcelEntity { id = 1, heroId = HeroId, rank = 1, equipList = new List<int> { EquipA, EquipB } },
                new HeroRankExcelEntity { id = 2, heroId = HeroId, rank = 2, equipList = new List<int> { EquipC } });

            var pd = new PlayerData();
            pd.init();
            new ImportTutorialDataGOP().execute(pd);
            pd.playerDBEntity.exp = playerExp;
            return pd;
        }

        public static HeroDBEntity AddHero(PlayerData pd, int exp = 0, int star = 1, int rank = 1)
        {
            var hero = DataFactoryBase.Instance.createHero(pd, pd.playerDBEntity);
            hero.heroId = HeroId;
            hero.exp = exp;
            hero.star = star;
            hero.rank = rank;
            pd.heroDictionary.Add(HeroId, hero);
            return hero;
        }

        public static void Give(PlayerData pd, int itemId, int quantity)
        {
            new GainItemGOP(itemId, quantity).execute(pd);
        }
    }

    [Collection("PlayerData tables")]
    public class HeroAndItemActionTests
    {
        // ---- hero gain exp ----

        [Fact]
        public void HeroGainExp_AddsExpAndCountsTheLevelsGained()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd, exp: 0);

            var gop = new HeroGainExpGOP(HeroAndItemWorld.HeroId, 120);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(120, hero.exp);
            Assert.Equal(1, gop.oldLevel.level);
            Assert.Equal(2, gop.newLevel.level);
            Assert.Equal(1, pd.missionController.getHistoryCount(PlayerHistroyType.HeroLevelUp));
        }

        [Theory]
        // player level 1 caps the hero at level 3 (250 exp): the excess is dropped
        [InlineData(0, 200, 100, 250, GameOPResultCode.SuccessButMaxPlayerLevel)]
        // already at the player's cap: refused, nothing added
        [InlineData(0, 250, 10, 250, GameOPResultCode.ReachMaxLevelByPlayerLevel)]
        // player level 2 names a hero level missing from the table: the table maximum caps
        [InlineData(100, 650, 100, 700, GameOPResultCode.SuccessButMaxHeroLevel)]
        [InlineData(100, 700, 10, 700, GameOPResultCode.ReachMaxLevelByHeroLevel)]
        public void HeroGainExp_IsCappedByPlayerLevelOrTableMaximum(int playerExp, int heroExp, int gain, int expectedExp, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer(playerExp);
            var hero = HeroAndItemWorld.AddHero(pd, exp: heroExp);

            Assert.Equal(expected, new HeroGainExpGOP(HeroAndItemWorld.HeroId, gain).execute(pd));
            Assert.Equal(expectedExp, hero.exp);
        }

        [Fact]
        public void HeroGainExp_UnknownHeroIsRefused()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            Assert.Equal(GameOPResultCode.HeroNotFound, new HeroGainExpGOP(HeroAndItemWorld.HeroId, 10).execute(pd));
        }

        // ---- consume item to hero ----

        [Fact]
        public void ConsumeItemToHero_ExpPotionSpendsItemsAndGivesExpPerItem()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd, exp: 0);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.ExpPotion, 5);

            var gop = new ConsumeItemToHeroGOP(HeroAndItemWorld.HeroId, HeroAndItemWorld.ExpPotion, 2);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(3, pd.getItemQuantity(HeroAndItemWorld.ExpPotion));
            Assert.Equal(200, hero.exp);
            Assert.Equal(2, hero.levelData.level);
        }

        [Theory]
        [InlineData(120, 1, 1)]
        // two scrolls from level 1: one level each, to level 3
        [InlineData(20, 2, 0)]
        public void ConsumeItemToHero_LevelScrollGivesExactlyTheExpToTheNextLevel(int heroExp, int quantity, int left)
        {
            var pd = HeroAndItemWorld.NewPlayer(playerExp: 100);
            var hero = HeroAndItemWorld.AddHero(pd, exp: heroExp);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.LevelScroll, 2);

            Assert.Equal(GameOPResultCode.Success,
                new ConsumeItemToHeroGOP(HeroAndItemWorld.HeroId, HeroAndItemWorld.LevelScroll, quantity).execute(pd));

            Assert.Equal(250, hero.exp);
            Assert.Equal(left, pd.getItemQuantity(HeroAndItemWorld.LevelScroll));
        }

        [Theory]
        [InlineData(HeroAndItemWorld.ExpPotion, 1, 0, false, GameOPResultCode.HeroNotFound)]
        [InlineData(HeroAndItemWorld.ExpPotion, 6, 0, true, GameOPResultCode.NoSufficentItems)]
        [InlineData(HeroAndItemWorld.Sellable, 1, 0, true, GameOPResultCode.ItemCannotBeConsumed)]
        // scroll capped at hero level 3: refused and refunded
        [InlineData(HeroAndItemWorld.LevelScroll, 1, 250, true, GameOPResultCode.ReachMaxLevelByHeroLevel)]
        // hero already at the player's level cap: refused and refunded
        [InlineData(HeroAndItemWorld.ExpPotion, 1, 250, true, GameOPResultCode.ReachMaxLevelByPlayerLevel)]
        public void ConsumeItemToHero_RefusalKeepsTheItems(int itemId, int quantity, int heroExp, bool hasHero, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            if (hasHero) HeroAndItemWorld.AddHero(pd, exp: heroExp);
            HeroAndItemWorld.Give(pd, itemId, 5);

            Assert.Equal(expected, new ConsumeItemToHeroGOP(HeroAndItemWorld.HeroId, itemId, quantity).execute(pd));
            Assert.Equal(5, pd.getItemQuantity(itemId));
        }

        // ---- sell items ----

        [Fact]
        public void SellItem_TakesTheItemsAndPaysPriceTimesQuantity()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Sellable, 4);

            Assert.Equal(GameOPResultCode.Success, new SellItemGOP(HeroAndItemWorld.Sellable, 3).execute(pd));

            Assert.Equal(1, pd.getItemQuantity(HeroAndItemWorld.Sellable));
            Assert.Equal(45, pd.getGoldValue());
        }

        [Theory]
        [InlineData(HeroAndItemWorld.Product, 1, GameOPResultCode.ThisItemCannotBeSold)]
        [InlineData(HeroAndItemWorld.Sellable, 5, GameOPResultCode.NoSufficentItems)]
        [InlineData(99, 1, GameOPResultCode.ItemNotFound)]
        public void SellItem_RefusalPaysNothing(int itemId, int quantity, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Sellable, 4);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Product, 4);

            Assert.Equal(expected, new SellItemGOP(itemId, quantity).execute(pd));
            Assert.Equal(0, pd.getGoldValue());
            Assert.Equal(4, pd.getItemQuantity(HeroAndItemWorld.Sellable));
        }

        // ---- combine items ----

        [Fact]
        public void CombineItem_SpendsMaterialsAndGoldForEachProduct()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Sellable, 5);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Gold, 250);

            var gop = new CombineItemGOP(HeroAndItemWorld.Product, 2);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(2, pd.getItemQuantity(HeroAndItemWorld.Product));
            Assert.Equal(1, pd.getItemQuantity(HeroAndItemWorld.Sellable));
            Assert.Equal(50, pd.getGoldValue());
            Assert.Equal(200, gop.costGold);
        }

        [Theory]
        [InlineData(HeroAndItemWorld.Product, 150, 5, GameOPResultCode.NoSufficentGold)]
        [InlineData(HeroAndItemWorld.Product, 250, 3, GameOPResultCode.NoSufficentItems)]
        [InlineData(HeroAndItemWorld.Sellable, 250, 5, GameOPResultCode.ThisItemCannotBeCombined)]
        public void CombineItem_RefusalTakesNothing(int itemId, int gold, int materials, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Sellable, materials);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Gold, gold);

            Assert.Equal(expected, new CombineItemGOP(itemId, 2).execute(pd));
            Assert.Equal(materials, pd.getItemQuantity(HeroAndItemWorld.Sellable));
            Assert.Equal(gold, pd.getGoldValue());
            Assert.Equal(0, pd.getItemQuantity(HeroAndItemWorld.Product));
        }

        // ---- star up ----

        [Fact]
        public void HeroStarUp_SpendsTheCurrentStarsPriceInSoulGems()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd, star: 1);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.SoulGem, 15);

            Assert.Equal(GameOPResultCode.Success, new HeroStarUpGOP(HeroAndItemWorld.HeroId).execute(pd));

            Assert.Equal(2, hero.star);
            Assert.Equal(5, pd.getItemQuantity(HeroAndItemWorld.SoulGem));
        }

        [Theory]
        [InlineData(true, 2, 50, GameOPResultCode.HeroHasNoNextStar)]
        [InlineData(true, 1, 5, GameOPResultCode.NoSufficentItems)]
        [InlineData(false, 1, 50, GameOPResultCode.HeroNotFound)]
        public void HeroStarUp_RefusalKeepsStarAndSoulGems(bool hasHero, int star, int gems, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroDBEntity hero = hasHero ? HeroAndItemWorld.AddHero(pd, star: star) : null;
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.SoulGem, gems);

            Assert.Equal(expected, new HeroStarUpGOP(HeroAndItemWorld.HeroId).execute(pd));
            Assert.Equal(gems, pd.getItemQuantity(HeroAndItemWorld.SoulGem));
            if (hasHero) Assert.Equal(star, hero.star);
        }

        // ---- rank up ----

        [Fact]
        public void HeroRankUp_RaisesTheRankAndTakesOffEveryEquip()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd, rank: 1);
            hero.changeEquipValue(pd, 0, 0);
            hero.changeEquipValue(pd, 1, 0);

            Assert.Equal(GameOPResultCode.Success, new HeroRankUpGOP(HeroAndItemWorld.HeroId).execute(pd));

            Assert.Equal(2, hero.rank);
            Assert.All(hero.equipDict.Values, e => Assert.Equal(-1, e.enchantValue));
        }

        [Theory]
        // one of the two rank-1 slots is still empty
        [InlineData(true, 1, GameOPResultCode.SystemError)]
        // rank 2 is the last rank in the table
        [InlineData(true, 2, GameOPResultCode.HeroHasNoNextRank)]
        [InlineData(false, 1, GameOPResultCode.HeroNotFound)]
        public void HeroRankUp_RefusalKeepsTheRank(bool hasHero, int rank, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            HeroDBEntity hero = hasHero ? HeroAndItemWorld.AddHero(pd, rank: rank) : null;
            if (hasHero) hero.changeEquipValue(pd, 0, 0);

            Assert.Equal(expected, new HeroRankUpGOP(HeroAndItemWorld.HeroId).execute(pd));
            if (hasHero) Assert.Equal(rank, hero.rank);
        }

        // ---- equip item ----

        [Fact]
        public void HeroGetEquip_SpendsTheItemAndFillsTheSlot()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.EquipA, 1);

            Assert.Equal(GameOPResultCode.Success, new HeroGetEquipGOP(HeroAndItemWorld.HeroId, 0).execute(pd));

            Assert.Equal(0, pd.getItemQuantity(HeroAndItemWorld.EquipA));
            Assert.Equal(0, hero.equipItemDict[0].enchantValue);
            Assert.Equal(-1, hero.equipItemDict[1].enchantValue);
        }

        [Theory]
        [InlineData(0, true, 1, GameOPResultCode.HeroEquipIsAlreadyExist)]
        [InlineData(5, false, 1, GameOPResultCode.HeroEquipPositionError)]
        [InlineData(0, false, 0, GameOPResultCode.NoSufficentItems)]
        // slot 1 holds an item that needs hero level 2
        [InlineData(1, false, 1, GameOPResultCode.HeroLevelIsNotEnough)]
        public void HeroGetEquip_RefusalKeepsTheItem(int pos, bool alreadyEquipped, int owned, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd);
            if (alreadyEquipped) hero.changeEquipValue(pd, pos, 0);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.EquipA, owned);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.EquipB, owned);

            Assert.Equal(expected, new HeroGetEquipGOP(HeroAndItemWorld.HeroId, pos).execute(pd));
            Assert.Equal(owned, pd.getItemQuantity(HeroAndItemWorld.EquipA));
            Assert.Equal(owned, pd.getItemQuantity(HeroAndItemWorld.EquipB));
        }

        [Fact]
        public void HeroCombineAndEquip_OneCopyOwnedIsEquippedWithoutCombining()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            Stream<HeroRankExcelEntity, int>(
                new HeroRankExcelEntity { id = 1, heroId = HeroAndItemWorld.HeroId, rank = 1, equipList = new List<int> { HeroAndItemWorld.Product } });
            var hero = HeroAndItemWorld.AddHero(pd);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Product, 1);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Sellable, 2);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.Gold, 100);

            Assert.Equal(GameOPResultCode.Success, new HeroCombineAndEquipGOP(HeroAndItemWorld.HeroId, 0).execute(pd));

            Assert.Equal(0, hero.equipItemDict[0].enchantValue);
            Assert.Equal(0, pd.getItemQuantity(HeroAndItemWorld.Product));
            Assert.Equal(2, pd.getItemQuantity(HeroAndItemWorld.Sellable));
            Assert.Equal(100, pd.getGoldValue());
        }

        // ---- confirm enchant ----

        [Theory]
        // applied within the cap (table factor 1.5 allows params up to 0.5)
        [InlineData(true, 0.1f, 0.2f, 0.3f)]
        [InlineData(true, 0.4f, 0.3f, 0.5f)]
        [InlineData(true, 0.1f, -0.3f, 0f)]
        // discarded: the param stays
        [InlineData(false, 0.1f, 0.2f, 0.1f)]
        public void ConfirmEnchant_AppliesThePendingRollWithinTheCapOrDropsIt(bool apply, float param, float roll, float expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            var hero = HeroAndItemWorld.AddHero(pd);
            var enchant = new HeroEnchantExcelEntity { heroId = HeroAndItemWorld.HeroId, enchantId = 1 };
            enchant.enchantAttribute.Add(AttributeType.Atk, 1.5f);
            Tables.Table<HeroEnchantExcelEntity, string>(enchant);
            var slot = new EnchantDBEntity { enchantId = 1, type = AttributeType.Atk, param = param, addValue = roll };
            hero.enchantDic.Add(1, new HeroEnchantData());
            hero.enchantDic[1].attributeDic.Add(AttributeType.Atk, slot);

            Assert.Equal(GameOPResultCode.Success, new ConfirmEnchantGOP(HeroAndItemWorld.HeroId, 1, apply).execute(pd));

            Assert.Equal(expected, slot.param, 5);
            Assert.Equal(0f, slot.addValue);
        }

        // ---- summon hero (the hero list's check before its confirm pop-up) ----

        static void SummonableHero()
        {
            Tables.Table<HeroExcelEntity, int>(new HeroExcelEntity { id = HeroAndItemWorld.HeroId, soulGemItemId = HeroAndItemWorld.SoulGem, startingStar = 1, isOpen = true });
            Tables.Table<HeroStarPriceExcelEntity, int>(new HeroStarPriceExcelEntity { star = 1, summonPrice = 10, addStarPrice = 20 });
        }

        [Fact]
        public void SummonHero_SpendsTheStartingStarsSummonPriceAndAddsTheHeroAtThatStar()
        {
            var pd = HeroAndItemWorld.NewPlayer();
            SummonableHero();
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.SoulGem, 15);

            Assert.Equal(GameOPResultCode.Success, new SummonHeroGOP(HeroAndItemWorld.HeroId).execute(pd));

            Assert.Equal(5, pd.getItemQuantity(HeroAndItemWorld.SoulGem));
            Assert.Equal(1, pd.heroDictionary[HeroAndItemWorld.HeroId].star);
            Assert.Equal(1, pd.heroDictionary[HeroAndItemWorld.HeroId].rank);
        }

        [Theory]
        [InlineData(false, 9, GameOPResultCode.NoSufficentItems)]
        [InlineData(true, 15, GameOPResultCode.HeroIsAlreadyExist)]
        public void SummonHero_CheckRefusesTooFewSoulGemsAndAnOwnedHero(bool owned, int gems, GameOPResultCode expected)
        {
            var pd = HeroAndItemWorld.NewPlayer();
            SummonableHero();
            if (owned) HeroAndItemWorld.AddHero(pd);
            HeroAndItemWorld.Give(pd, HeroAndItemWorld.SoulGem, gems);

            Assert.Equal(expected, new SummonHeroGOP(HeroAndItemWorld.HeroId).check(pd));
            Assert.Equal(gems, pd.getItemQuantity(HeroAndItemWorld.SoulGem));
        }
    }

    [Collection("GameSingletons")]
    public class HeroJobTests
    {
        /// <summary>
        /// Online, the hall's hero list builds its rows when its tab activates: the server's player's
        /// heroes 1 to 3 and 5 to 10 summoned, hero 4 not (its soul gems are owned). A row's tap opens the
        /// hero's detail; feeding it exp items to the next level spends them and raises the level,
        /// and the server's answer leaves it so.
        /// </summary>
        [Fact]
        public void HeroList_RowOpensTheDetailWhoseFeedRaisesTheLevel()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.OnClickHeroList();
                Assert.True(Player.Program.RunUntil(() => Rows<HeroListPanel_SummonedSItem>() == 9 && Rows<HeroListPanel_UnsummonedSItem>() == 1, 5));

                Player.Program.Tap("HeroListPanel_SummonedSItem#1");
                HeroDBEntity hero = UI_HeroDetailPanel.Instance.CurrentHero;
                Assert.True(UI_HeroDetailPanel.Instance.m_isShow);
                int level = hero.levelData.level;
                int expItems = DataManager.Instance.GetPlayerData.getItemQuantity(2001);

                Player.Program.Tap("UI_HeroDetailPanel.onClickFeedExp");
                Player.Program.Tap("UI_FeedExpPopUp.onClickConfirm");
                Player.Program.RunUntil(() => false, 1);

                Assert.Equal(level + 1, DataManager.Instance.GetPlayerData.heroDictionary[hero.heroId].levelData.level);
                Assert.True(DataManager.Instance.GetPlayerData.getItemQuantity(2001) < expItems);
            }
        }

        /// <summary>
        /// The feed's confirm with its exp items (2001) gone, before the pop-up opened (no pick) or
        /// after it picked them (the local check refuses), consumes nothing and shows no success.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HeroDetail_FeedWithItsItemsGoneConsumesNothingAndShowsNoSuccess(bool goneBeforeOpening)
        {
            using (HallStart.ToHall(online: true))
            {
                var pd = DataManager.Instance.GetPlayerData;
                UI_MainPagePanel.Instance.OnClickHeroList();
                Assert.True(Player.Program.RunUntil(() => Rows<HeroListPanel_SummonedSItem>() > 0, 5));
                Player.Program.Tap("HeroListPanel_SummonedSItem#1");
                HeroDBEntity hero = UI_HeroDetailPanel.Instance.CurrentHero;
                int exp = hero.exp;
                var spend = new DeleteItemGOP(2001, pd.getItemQuantity(2001));
                if (goneBeforeOpening) spend.execute(pd);
                Player.Program.Tap("UI_HeroDetailPanel.onClickFeedExp");
                if (!goneBeforeOpening) spend.execute(pd);

                UI_FeedExpPopUp.Instance.onClickConfirm();

                Assert.Equal(exp, pd.heroDictionary[hero.heroId].exp);
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<TextAlertObject>(), a => a.isOpen && a.message.Contains("ExpFeed_Success"));
            }
        }

        /// <summary>
        /// The detail's rank-up is refused while a slot of the rank is empty; a tap on each empty
        /// slot opens its equipment pop-up, whose button equips it (item 3001 owned, 3003 made from
        /// its scraps), and then the rank-up goes through: rank 2, the slots emptied for the next
        /// rank's items.
        /// </summary>
        [Fact]
        public void HeroDetail_SlotTapsEquipTheRankThenItRanksUp()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.OnClickHeroList();
                Assert.True(Player.Program.RunUntil(() => Rows<HeroListPanel_SummonedSItem>() == 3, 5));
                Player.Program.Tap("HeroListPanel_SummonedSItem#1");
                HeroDBEntity hero = UI_HeroDetailPanel.Instance.CurrentHero;

                Player.Program.Tap("UI_HeroDetailPanel.RankUp_OnClick");
                Assert.Equal(1, hero.rank);
                for (int slot = 1; slot <= 2; slot++)
                {
                    Player.Program.Tap("itemObj#" + slot);
                    Player.Program.Tap("UI_NewEquipmentPopUp.onClick_EquipItemToHero");
                }
                Player.Program.Tap("UI_HeroDetailPanel.RankUp_OnClick");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");
                Player.Program.RunUntil(() => false, 1);

                hero = DataManager.Instance.GetPlayerData.heroDictionary[hero.heroId];
                Assert.Equal(2, hero.rank);
                Assert.All(hero.equipItemDict.Values, e => Assert.Equal(-1, e.enchantValue));
            }
        }

        /// <summary>
        /// The older equipment pop-up opened from the hero detail hints by the item's state: an
        /// item the hero wears (its hint's first label) that it is bound to the hero, an item the
        /// player does not own (the second) the level it needs. (Its hint labels are the prefab's.)
        /// </summary>
        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void EquipmentPopUp_FromTheHeroDetailHintsBindForAWornItemAndTheLevelForAnUnownedOne(bool worn, int hint)
        {
            using (HallStart.ToHall(online: true))
            {
                var popUp = UI_MainUIManager.Instance.tryGetInstance<UI_EquipmentPopUp>();
                foreach (string label in new[] { "BindToHero", "RequiredHeroLevel" })
                    new UnityEngine.GameObject(label).AddComponent<UnityEngine.UI.Text>().transform.SetParent(popUp.HintText.transform);
                HeroDBEntity hero = DataManager.Instance.GetPlayerData.heroDictionary[1];
                popUp.Show(new ItemDBEntity(3004, 1) { enchantValue = worn ? 0 : -1 }, hero, 0, true, null);
                Assert.True(popUp.HintText.transform.GetChild(hint).gameObject.activeSelf);
            }
        }

        /// <summary>
        /// A row's tap loads the hero's model into the detail from its model bundle (its row's
        /// heroPrefab, on the bundle list of the start's patcher): the unit model without its fight
        /// parts, whose animator the end of a rank-up or star-up restarts.
        /// </summary>
        [Fact]
        public void HeroDetail_RowLoadsTheHerosModelFromItsBundle()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.OnClickHeroList();
                Assert.True(Player.Program.RunUntil(() => Rows<HeroListPanel_SummonedSItem>() == 3, 5));
                Player.Program.Tap("HeroListPanel_SummonedSItem#2");
                Player.Program.RunUntil(() => false, 0.2);

                UnityEngine.Transform model = UI_HeroDetailPanel.Instance.HeroModel.transform;
                Assert.Equal(1, model.childCount);
                Assert.NotNull(model.GetChild(0).GetComponentInChildren<UnityEngine.Animator>());
                Assert.Null(model.GetChild(0).GetComponent<BattleUnitAI>());
            }
        }

        internal static int Rows<T>() where T : UnityEngine.Component
        {
            return System.Linq.Enumerable.Count(UnityEngine.Object.FindObjectsOfType<T>(), r => r.gameObject.activeInHierarchy);
        }
    }

    [Collection("GameSingletons")]
    public class ItemJobTests
    {
        /// <summary>
        /// Online, the item list's row tap opens the item's detail; selling two of it (soul gem 1001,
        /// 10 gold each) takes them and pays their price.
        /// </summary>
        [Fact]
        public void ItemList_RowSellPaysTheItemsPrice()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.OnClickItemList();
                Assert.True(Player.Program.RunUntil(() => HeroJobTests.Rows<ItemObject>() > 0, 5));
                var pd = DataManager.Instance.GetPlayerData;

                Player.Program.Tap("ItemObject#1");
                Player.Program.Tap("UI_ItemListSubPanel_ItemDetail.SellButton_OnClick");
                Player.Program.Tap("UI_ItemSellPopUp.AddSellAmount_OnClick");
                Player.Program.Tap("UI_ItemSellPopUp.ConfirmToSell_OnClick");
                Player.Program.RunUntil(() => false, 1);

                Assert.Equal(28, pd.getItemQuantity(1001));
                Assert.Equal(100020, pd.getGoldValue());
            }
        }

        /// <summary>
        /// The use-on-hero pop-up's caller is told of each use: using the last unit held of an
        /// item (exp item 2001 here) on a hero row, confirmed, calls the caller's use callback
        /// before the emptied pop-up closes. (It was opened once before: a first Show initialises
        /// the pop-up after taking the callbacks, and that drops them.)
        /// </summary>
        [Fact]
        public void UseItemToHero_UsingTheLastUnitCallsTheCallersUseCallback()
        {
            using (HallStart.ToHall(online: true))
            {
                var pd = DataManager.Instance.GetPlayerData;
                UI_MainPagePanel.Instance.OnClickItemList();
                Assert.True(Player.Program.RunUntil(() => HeroJobTests.Rows<ItemObject>() > 0, 5));
                Player.Program.Tap("ItemObject#1");
                new DeleteItemGOP(2001, pd.getItemQuantity(2001) - 1).execute(pd);
                UI_UseItemToHeroPopUp.Instance.Show(pd.itemDictionary[2001], null, null);
                UI_UseItemToHeroPopUp.Instance.CloseButton_OnClick();
                int used = 0;
                UI_UseItemToHeroPopUp.Instance.Show(pd.itemDictionary[2001], () => used++, null);

                Player.Program.Tap("HeroListPanel_UseItemSItem#1");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");

                Assert.Equal(0, pd.getItemQuantity(2001));
                Assert.Equal(1, used);
                Assert.False(UI_UseItemToHeroPopUp.Instance.m_isShow);
            }
        }

        /// <summary>
        /// The summit's page puts its talent item (item 0, which has no table row) into the bag;
        /// the item list opened afterwards still builds its rows.
        /// </summary>
        [Fact]
        public void ItemList_BuildsItsRowsAfterTheSummitWasOpened()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.onClickSummitPVP();
                Assert.True(Player.Program.RunUntil(() => UI_SummitPVPPanel.Instance.m_isShow && UI_SummitPVPPanel.Instance.uiOpponents[0].data != null, 10));
                Assert.Null(DataManager.Instance.GetPlayerData.itemDictionary[0].excelData);

                UI_MainPagePanel.Instance.OnClickItemList();
                Assert.True(Player.Program.RunUntil(() => HeroJobTests.Rows<ItemObject>() > 0, 5));
            }
        }

        /// <summary>
        /// The scrap detail's combine button opens the combine pop-up through its Instance (loaded
        /// as the other panels are); its confirm combines the scraps into their target item: the
        /// local check spends the scraps and the target's gold price before the request goes out.
        /// Scrap 3002 makes item 3001 from five scraps and 100 gold (CSVData rows).
        /// </summary>
        [Fact]
        public void CombinePopUp_CombinesScrapsIntoTheirTargetItem()
        {
            using (HallStart.ToHall())
            {
                var pd = DataManager.Instance.GetPlayerData;
                new GainItemGOP(3002, 7).execute(pd);
                new GainItemGOP(1, 250).execute(pd);

                UI_ItemCombinePopUp.Instance.Show(new ItemDBEntity(3002, 7), null);
                Assert.True(UI_ItemCombinePopUp.Instance.m_isShow);
                UI_ItemCombinePopUp.Instance.ConfirmToCombine_OnClick();

                Assert.Equal(1, pd.getItemQuantity(3001));
                Assert.Equal(2, pd.getItemQuantity(3002));
                Assert.Equal(150, pd.getGoldValue());
            }
        }
    }
}
