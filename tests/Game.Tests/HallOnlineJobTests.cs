using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Xunit;
using static Game.Tests.HallStart;

namespace Game.Tests
{
    /// <summary>
    /// The hall's shop, gacha, mail, mission, payment, event and tutorial-mission jobs played online as the Player
    /// plays them: the button, the row's tap, the request, the game-server stand-in's answer (the player's record:
    /// NewPlayer.csv's stock, mails and events) and what the client's handler applies.
    /// </summary>
    [Collection("GameSingletons")]
    public class HallOnlineJobTests
    {
        static PlayerData Player { get { return DataManager.Instance.GetPlayerData; } }

        /// <summary>
        /// Job 9: the shop asks for the merchant's stock (the record's), shows a row each, and a
        /// row bought puts its item in the bag and takes its price.
        /// </summary>
        [Fact]
        public void Shop_ShowsTheRecordsStockAndABuyPutsTheItemInTheBag()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.Shop_OnClick();
                Assert.True(global::Player.Program.RunUntil(() => UI_ShopPanel.Instance.GetMerchant() != null, 10));
                int gold = Player.getGoldValue();
                int gems = Player.getItemQuantity(1001);

                Tap("ShopPanel_SItem#1.onClick", () => UI_ShopBuyItemPopPanel.Instance.m_isShow);
                Tap("UI_ShopBuyItemPopPanel.ConfirmBuyItem_OnClick", () => Player.getItemQuantity(1001) == gems + 5);

                Assert.Equal(gold - 500, Player.getGoldValue());
                Assert.True(UI_ShopPanel.Instance.GetMerchant().itemTable[0].isSoldOut);
            }
        }

        /// <summary>
        /// Job 8: ten draws on the gacha screen's gold pool row (a player of three heroes or more chooses one draw
        /// or ten first) show the items drawn in the get-item pop-up, which the bag gains, for the row's price; the
        /// exception exchange's purchase (BuyExceptionExchange) reveals its soul gems one pop-up at a time and gives
        /// them for its row's price.
        /// </summary>
        [Fact]
        public void Gacha_TenDrawsShowTheItemsDrawnAndGiveThemAndAnExchangeGivesItsItemsForItsPrice()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.Gacha_OnClick();
                Assert.True(global::Player.Program.RunUntil(() => UI_GachaNewPanel.Instance != null && UI_GachaNewPanel.Instance.m_isShow, 10));
                Dictionary<int, int> before = Player.itemDictionary.Values.ToDictionary(i => i.itemId, i => i.quantity);

                Tap("UI_GachaNewSubPanel#3.OnClick_BuyOne", () => UI_MutipleBuyChestPopUp.Instance != null && UI_MutipleBuyChestPopUp.Instance.m_isShow);
                Tap("UI_MutipleBuyChestPopUp.OnManyButtonClick", () => UI_GetItemPopUp.Instance != null && UI_GetItemPopUp.Instance.m_isShow);
                Assert.Equal(10, BuyGachaClientRequest.itemList.Count);
                ItemObject[] shownItems = UI_GetItemPopUp.Instance.itemGrid.GetComponentsInChildren<ItemObject>();
                Assert.NotEmpty(shownItems);
                AssertGained(before, shownItems.Select(shown => shown.item), Gacha("Gold10").gachaPrice);

                // The player's exchange (PlayerData.GetExMerchantID: key 1's) is exchange 2: two N heroes' soul
                // gems for 200 diamonds.
                before = Player.itemDictionary.Values.ToDictionary(i => i.itemId, i => i.quantity);
                Tap("UI_GetItemPopUp.BlackBackground_OnClick", () => !UI_GetItemPopUp.Instance.m_isShow);
                Tap("UI_GachaNewSubPanel#1.OnClick_BuyEx", () => UI_GachaShowHeroPopUp.Instance != null && UI_GachaShowHeroPopUp.Instance.m_isShow);
                Tap("UI_GachaShowHeroPopUp.onClickNext", () => UI_GachaShowHeroPopUp.Instance.m_isShow);
                Assert.False(UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                Tap("UI_GachaShowHeroPopUp.onClickNext", () => UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                GachaResultSItem[] cards = UI_NewGachaResultPopUpPanel.Instance.Grid.GetComponentsInChildren<GachaResultSItem>();
                Assert.Equal(2, cards.Length);
                AssertGained(before, cards.Select(card => card.itemObject.item), new ItemDBEntity(2, 200));
            }
        }

        /// <summary>
        /// Job 8: one draw on the gold pool row reveals its card as its effects' clips fire their events (the start
        /// effect's, then the open effect's), then shows the result's buttons; the bag gains the item drawn and the
        /// draw's price is taken once.
        /// </summary>
        [Fact]
        public void Gacha_OneDrawRevealsItsCardAndGivesTheItemForItsPrice()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.Gacha_OnClick();
                Assert.True(global::Player.Program.RunUntil(() => UI_GachaNewPanel.Instance != null && UI_GachaNewPanel.Instance.m_isShow, 10));
                Dictionary<int, int> before = Player.itemDictionary.Values.ToDictionary(i => i.itemId, i => i.quantity);

                Tap("UI_GachaNewSubPanel#3.OnClick_BuyOne", () => UI_MutipleBuyChestPopUp.Instance != null && UI_MutipleBuyChestPopUp.Instance.m_isShow);
                Tap("UI_MutipleBuyChestPopUp.OnOneButtonClick", () => UI_NewGachaResultPopUpPanel.Instance.m_isShow && UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);

                ItemDBEntity drawn = Assert.Single(BuyGachaClientRequest.itemList);
                GachaResultSItem card = Assert.Single(UI_NewGachaResultPopUpPanel.Instance.Grid.GetComponentsInChildren<GachaResultSItem>());
                Assert.Equal(drawn.excelData.getName, card.name.text);
                AssertGained(before, new[] { drawn }, Gacha("Gold1").gachaPrice);
            }
        }

        /// <summary>
        /// Job 8: a hero drawn stops the reveal until its pop-up is tapped: a new hero on its big picture (the
        /// player gains the hero), then, drawn again, as the soul gems that a duplicate hero becomes
        /// (UI_GachaShowHeroPopUp, whose next goes on). The diamond pool is made to yield its hero row alone.
        /// </summary>
        [Fact]
        public void Gacha_AHeroDrawnStopsTheRevealOnItsPopUpUntilTapped()
        {
            using (HallStart.ToHall(true))
            {
                List<GachaEntry> rows = Gacha("Diamond1").normalGachaPool.entryList;
                List<float> chances = rows.ConvertAll(row => row.chance);
                try
                {
                    rows.ForEach(row => row.chance = ((GachaEntryItem)row).gachaItem.itemDBEntity.excelData.itemType == ItemType.FullHero ? 1 : 0);
                    UI_MainPagePanel.Instance.Gacha_OnClick();
                    Assert.True(global::Player.Program.RunUntil(() => UI_GachaNewPanel.Instance != null && UI_GachaNewPanel.Instance.m_isShow, 10));
                    Assert.False(Player.heroDictionary.ContainsKey(4));

                    Tap("UI_GachaNewSubPanel#2.OnClick_BuyOne", () => UI_MutipleBuyChestPopUp.Instance != null && UI_MutipleBuyChestPopUp.Instance.m_isShow);
                    Tap("UI_MutipleBuyChestPopUp.OnOneButtonClick", () => UI_HeroBigPicturePopUp.Instance != null && UI_HeroBigPicturePopUp.Instance.m_isShow);
                    Assert.False(UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                    Tap("UI_HeroBigPicturePopUp.ConfirmButton_OnClick", () => UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                    Assert.True(Player.heroDictionary.ContainsKey(4));

                    int gems = Player.getItemQuantity(HeroExcelManager.Instance.GetDataByID(4).soulGemItemId);
                    Tap("UI_NewGachaResultPopUpPanel.ShowOneButton_OnClick", () => UI_GachaShowHeroPopUp.Instance != null && UI_GachaShowHeroPopUp.Instance.m_isShow);
                    Assert.False(UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                    Tap("UI_GachaShowHeroPopUp.onClickNext", () => UI_NewGachaResultPopUpPanel.Instance.confirmButton.activeSelf);
                    Assert.Equal(gems + GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO, Player.getItemQuantity(HeroExcelManager.Instance.GetDataByID(4).soulGemItemId));
                }
                finally
                {
                    // The tables are loaded once for every test.
                    for (int i = 0; i < rows.Count; i++)
                        rows[i].chance = chances[i];
                }
            }
        }

        static GachaExcelEntity Gacha(string id)
        {
            return Dorvimex.Core.Data.DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(id);
        }

        /// <summary>Each item's quantity is what it was, plus what was gained of it, less the price paid in it.</summary>
        static void AssertGained(Dictionary<int, int> before, IEnumerable<ItemDBEntity> gained, ItemDBEntity price)
        {
            Dictionary<int, int> expected = new Dictionary<int, int>(before) { [price.itemId] = before.GetValueOrDefault(price.itemId) - price.quantity };
            foreach (ItemDBEntity item in gained)
                expected[item.itemId] = expected.GetValueOrDefault(item.itemId) + item.quantity;
            foreach (KeyValuePair<int, int> item in expected)
                Assert.Equal(item.Value, Player.getItemQuantity(item.Key));
        }

        /// <summary>
        /// Job 8: a roulette spin's reward pop-up shows the item drawn, which the bag gains.
        /// </summary>
        [Fact]
        public void Roulette_ASpinShowsTheDrawnItemAndGivesIt()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickRoulette();
                Assert.True(global::Player.Program.RunUntil(() => UI_RoulettePanel.Instance != null && UI_RoulettePanel.Instance.m_isShow, 10));
                Dictionary<int, int> before = Player.itemDictionary.Values.ToDictionary(i => i.itemId, i => i.quantity);

                Tap("UI_RoulettePanel.onClick_Draw", () => UI_ConfirmOnlyPopUp.Instance != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);

                ItemDBEntity drawn = Assert.Single(UI_ConfirmOnlyPopUp.Instance.GetComponentsInChildren<Reward_SItem>()).itemObject.item;
                Assert.NotNull(drawn.excelData);
                Assert.Equal(before.GetValueOrDefault(drawn.itemId) + drawn.quantity, Player.getItemQuantity(drawn.itemId));
            }
        }

        /// <summary>Job 14: a mail read (its OK) takes its attachment into the bag and marks it read.</summary>
        [Fact]
        public void Mail_ReadingAMailTakesItsAttachment()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickMail();
                Assert.True(global::Player.Program.RunUntil(() => UI_MailPopUp.Instance.mailArea.GetComponentsInChildren<MailPrefab>().Length == 2, 10));
                int books = Player.getItemQuantity(4002);

                Tap("MailPrefab#1.onClickMail", () => UI_MailPopUp.Instance.mailContent.activeSelf);
                Tap("UI_MailPopUp.onClickExitMail", () => Player.mailDictionary.Values.Count(m => m.isRead) == 1);

                Assert.Equal(books + 1, Player.getItemQuantity(4002));
            }
        }

        /// <summary>Job 14: "get all" reads every mail and its answer redraws the list with each mail read (dimmed).</summary>
        [Fact]
        public void Mail_GetAllShowsEveryMailRead()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickMail();
                Assert.True(global::Player.Program.RunUntil(() => UI_MailPopUp.Instance.mailArea.GetComponentsInChildren<MailPrefab>().Length == 2, 10));

                Tap("UI_MailPopUp.onClickGetAll", () => UI_MailPopUp.Instance.mailArea.GetComponentsInChildren<MailPrefab>().All(m => m.item.imgItemPic.color.r < 1));

                Assert.Equal(2, UI_MailPopUp.Instance.mailArea.GetComponentsInChildren<MailPrefab>().Length);
                Assert.All(Player.mailDictionary.Values, m => Assert.True(m.isRead));
            }
        }

        /// <summary>
        /// Job 15: an achievement row whose mission is done gives its reward; a row not done yet
        /// is refused with the game's message and sends nothing.
        /// </summary>
        [Fact]
        public void Achievement_ADoneMissionGivesItsRewardAndAnUndoneOneIsRefused()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.OnClickAchievement();
                Assert.True(global::Player.Program.RunUntil(() => UI_NewAchievementPopup.Instance.GetComponentsInChildren<NewAchievementSItem>().Length == 3, 10));
                int gold = Player.getGoldValue();

                Tap("NewAchievementSItem#1.Onclick", () => Player.missionController.isFinished(1001));
                Assert.Equal(gold + 100, Player.getGoldValue());

                Tap("NewAchievementSItem#2.Onclick", () => UnityEngine.Object.FindObjectsOfType<TextAlertObject>().Any(a => a.isOpen && a.message.Contains("ThisMissionIsNotFinishYet")));
                Assert.False(Player.missionController.isFinished(1201));
            }
        }

        /// <summary>
        /// Job 15: a mission row that showed a done mission's mask and check mark, back in the pool
        /// and reused for an undone mission, shows neither.
        /// </summary>
        [Fact]
        public void MissionRow_ReusedForAnUndoneMissionShowsNoMaskOrCheck()
        {
            using (HallStart.ToHall(true))
            {
                MissionRecordDBEntity done = Player.missionController.recordTable.Values.First(r => r.missionId == 1001);
                MissionRecordDBEntity undone = Player.missionController.recordTable.Values.First(r => r.missionId == 1201);
                DailyAndAchievement_SItem row = UI_PrefabLoader.Load(PrefabName.DailyAndAchievement_SItem, null, GetType()).GetComponent<DailyAndAchievement_SItem>();
                row.SetParameter(done, DailyAndAchievement_SItem.ProgressPanelType.GetReward, null);
                row.setBlackMask();
                row.playCheckAnimation();
                UI_PrefabLoader.DestroyGameObject(row.gameObject);

                Assert.Same(row.gameObject, UI_PrefabLoader.Load(PrefabName.DailyAndAchievement_SItem, null, GetType()));
                row.SetParameter(undone, DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton, null);
                Assert.False(row.completeBlackMask.gameObject.activeSelf);
                Assert.False(row.completeCheck.activeSelf);
            }
        }

        /// <summary>
        /// Job 17: the diamond button's payment page lists the store's products; a purchase goes
        /// to the store, whose stand-in refuses it: the refusal shows and no diamond is given.
        /// </summary>
        [Fact]
        public void Payment_APurchaseRefusedByTheStoreShowsItAndGivesNothing()
        {
            using (HallStart.ToHall(true))
            {
                UI_ResourcesPanel.Instance.onClickPlusDiamondButton();
                int diamonds = Player.getDiamondValue();

                Tap("Payment_OnSale_SItem#1", () => UnityEngine.Object.FindObjectsOfType<TextAlertObject>().Any(a => a.isOpen && a.message.Contains("PaymentDeclined")));
                Assert.Equal(diamonds, Player.getDiamondValue());
            }
        }

        /// <summary>
        /// Job 18: the activity pop-up shows the operators' daily event (NewPlayer.csv's), and
        /// claiming its day (XOpAquireDaily) gives its item and shows it.
        /// </summary>
        [Fact]
        public void Activity_TheDailyEventShowsAndItsClaimGivesItsItem()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickActivity();
                Assert.True(global::Player.Program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<SignInItem>().Length == 1, 10));
                int gold = Player.getGoldValue();

                Tap("itemObj#1", () => UI_DailyConfirmOnlyPopUpPanel.Instance.m_isShow);
                Assert.Equal(gold + 1000, Player.getGoldValue());
                Assert.True(Player.dailyRecordTable[1].isTodaySignIn);
            }
        }

        /// <summary>
        /// Job 21: the tutorial missions (the operators' event 20000 and its days) open on the first
        /// day; a done mission's claim gives its reward, an undone one (the second tab) is refused.
        /// </summary>
        [Fact]
        public void TutorialMissions_ADoneMissionGivesItsRewardAndAnUndoneOneIsRefused()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClick_TutorailMission();
                Assert.True(global::Player.Program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<XOperation_Mission_SItem>().Length == 1, 10));
                int gold = Player.getGoldValue();

                Tap("XOperation_Mission_SItem#1.onClick_X_GetRewardButton", () => Player.missionController.isFinished(5001));
                Assert.Equal(gold + 200, Player.getGoldValue());

                Tap("TMissionCategoryButton#2.onClick", () => UnityEngine.Object.FindObjectsOfType<XOperation_Mission_SItem>().Any(s => s.missionExcel.id == 5002));
                Tap("XOperation_Mission_SItem#1.onClick_X_GetRewardButton", () => UnityEngine.Object.FindObjectsOfType<TextAlertObject>().Any(a => a.isOpen && a.message.Contains("ThisMissionIsNotFinishYet")));
                Assert.False(Player.missionController.isFinished(5002));
            }
        }
    }
}
