using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HallStart;

namespace Game.Tests
{
    /// <summary>
    /// Actions whose answer carries what they yield, played online as the Player plays them: the
    /// far quest's chest, the gift event's purchase, a new nickname, the legacy code and a sweep,
    /// each through its screen's taps, the game-server stand-in's answer and the client's handler.
    /// </summary>
    [Collection("GameSingletons")]
    public class ServerYieldJobTests
    {
        static PlayerData Player { get { return DataManager.Instance.GetPlayerData; } }

        /// <summary>Taps the team panel's Go (after the taps before it), then the fight's direct win back to the hall.</summary>
        static void WinFight(System.Func<bool> inHall, params string[] taps)
        {
            object mark;
            DataPass.GetParameter(SceneLoadingSystem.IsFromInGame, out mark, true);
            foreach (string tap in taps)
            {
                global::Player.Program.Tap(tap);
            }
            Tap("UI_TeamArrangePanel.onClickGetLeaderListButton", () => SceneManager.GetActiveScene().name == "Real_NormalFight"
                && BattleContorller.Instance != null && IngameUIController.Instance.IsWaveInfoFinish);
            Tap("BattleContorller.pauseToDirectWin", () => SceneManager.GetActiveScene().name == "GameHall" && inHall());
        }

        /// <summary>
        /// Job 11: after the far quest's first place is won, its chest opens (OpenFarQuestChest) and
        /// the reward pop-up lists the items of that place's chest (NewPlayer.csv's farquest row).
        /// </summary>
        [Fact]
        public void FarQuest_TheChestAfterAWonPlaceShowsItsItems()
        {
            using (HallStart.ToHall(true))
            {
                global::Player.Program.Tap("UI_MainPagePanel.FarQuest_OnClick");
                global::Player.Program.Tap("UI_NewFarQuestPanel.onClick_ResetFarQuest");
                Tap("UI_YesOrNoPopUp.Confirm_OnClick", () => Player.playerDBEntity.farQuestRefreshQuota == 0);
                WinFight(() => UnityEngine.Object.FindObjectOfType<UI_FarquestResult>() != null, "FarQuestEnemyItem#1",
                    "UI_FarQuestEnemyTeamInformationPopup.GoButton_OnClick", "TeamArrangePanel_SItem#1.OnClick", "TeamArrangePanel_SItem#2.OnClick", "TeamArrangePanel_SItem#3.OnClick");
                int gold = Player.getGoldValue();

                global::Player.Program.Tap("UI_MainPagePanel.FarQuest_OnClick");
                Tap("FarQuestBoxItem#1", () => UnityEngine.Object.FindObjectOfType<UI_ConfirmOnlyPopUp>() != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);
                Assert.Equal(new[] { 1, 2001 }, UI_ConfirmOnlyPopUp.Instance.ItemGrid.GetComponentsInChildren<Reward_SItem>().Select(r => r.itemObject.item.itemId));
                Assert.Equal(gold + 500, Player.getGoldValue());
            }
        }

        /// <summary>
        /// Job 18: the gift event's purchase (XOpCheckGift, XOpBuyGift) takes the gift row's price,
        /// gives its items, shows them and counts the purchase.
        /// </summary>
        [Fact]
        public void Gift_APurchaseTakesThePriceGivesTheItemsAndCountsIt()
        {
            using (HallStart.ToHall(true))
            {
                global::Player.Program.Tap("UI_MainPagePanel.onClickGift");
                int diamonds = Player.getDiamondValue();
                int gold = Player.getGoldValue();

                Tap("UI_XOperationSubPanel_BuyAbleGift.onClick_BuyGift", () => UnityEngine.Object.FindObjectOfType<UI_ConfirmOnlyPopUp>() != null && UI_ConfirmOnlyPopUp.Instance.m_isShow);
                Assert.Equal(diamonds - 50, Player.getDiamondValue());
                Assert.Equal(gold + 2000, Player.getGoldValue());
                Assert.Equal(2, UI_ConfirmOnlyPopUp.Instance.ItemGrid.GetComponentsInChildren<Reward_SItem>().Length);
                Assert.Equal(1, Player.personalGiftRecordTable[1].count);
            }
        }

        /// <summary>Job 19: a new nickname typed and confirmed (ChangeNickName) becomes the player's.</summary>
        [Fact]
        public void Profile_ANewNicknameBecomesThePlayers()
        {
            using (HallStart.ToHall(true))
            {
                global::Player.Program.Tap("UI_MainPagePanel.onClickDecoration");
                global::Player.Program.Tap("UI_ChangeDecorationPopup.OnClick_ChangeNickName");
                global::Player.Program.Tap("inpPlayername=Newname");
                Tap("UI_ChangeNamePopUp.ConfirmButton_OnClick", () => !Dorvimex.Game.UI.UI_ChangeNamePopUp.Instance.m_isShow);
                Assert.Equal("Newname", Player.playerDBEntity.nickname);
            }
        }

        /// <summary>Job 3: the legacy code pop-up's generate (GetLegacyCode) shows a code, the same when asked again.</summary>
        [Fact]
        public void LegacyCode_GenerateShowsACodeAndTheSameCodeAgain()
        {
            using (HallStart.ToHall(true))
            {
                global::Player.Program.Tap("UI_MainPagePanel.onClickSystemSetting");
                global::Player.Program.Tap("UI_SystemSettingPanel.OnClick_LegacyCode");
                Tap("UI_LegacyCodePopUp.onClick_GenerateCode", () => Player.playerDBEntity.legacyCode != "EMPTY");
                string code = UI_LegacyCodePopUp.Instance.txtCurrentCode.text;
                Assert.Equal(Player.playerDBEntity.legacyCode, code);
                Assert.NotEmpty(code);

                global::Player.Program.Tap("UI_LegacyCodePopUp.onClick_GenerateCode");
                global::Player.Program.RunUntil(() => false, 2);
                Assert.Equal(code, UI_LegacyCodePopUp.Instance.txtCurrentCode.text);
            }
        }

        /// <summary>
        /// Job 4: the second stage, won with its stars after the first, is swept once: a sweep
        /// ticket is spent and the stage's drops (gold) are given.
        /// </summary>
        [Fact]
        public void Sweep_AWonStageSpendsATicketAndGivesItsDrops()
        {
            using (HallStart.ToHall(true))
            {
                WinFight(() => UnityEngine.Object.FindObjectOfType<UI_NewBattleResultWin>() != null && UI_NewBattleResultWin.Instance.m_isShow,
                    "UI_MainPagePanel.Campaign_OnClick", "CampaignEpisode_SItem.onClick", "NewCampaignStageBlock.onClick", "UI_StageInformationPanel.Ready_OnClick",
                    "TeamArrangePanel_SItem#1.OnClick", "TeamArrangePanel_SItem#2.OnClick", "TeamArrangePanel_SItem#3.OnClick");
                Tap("UI_NewBattleResultWin", () => UI_ConfirmOnlyPopUp.Instance.m_isShow);
                WinFight(() => UnityEngine.Object.FindObjectOfType<UI_NewBattleResultWin>() != null && UI_NewBattleResultWin.Instance.m_isShow,
                    "UI_ConfirmOnlyPopUp.Confirm_OnClick", "NewCampaignStageBlock#2.onClick", "UI_StageInformationPanel.Ready_OnClick");
                Tap("UI_NewBattleResultWin", () => UI_ConfirmOnlyPopUp.Instance.m_isShow);
                global::Player.Program.Tap("UI_ConfirmOnlyPopUp.Confirm_OnClick");
                global::Player.Program.Tap("NewCampaignStageBlock#2.onClick");
                global::Player.Program.Tap("UI_StageInformationPanel.ResetQuotaButton_OnClick");
                Tap("UI_RefreshStageYesOrNo_PopUp.OnClick_Confirm", () => Player.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID("Normal_1_2"), Player).quota == 1);
                int tickets = Player.getItemQuantity(1604);
                int gold = Player.getGoldValue();

                Tap("UI_StageInformationPanel.SweepOneTime_OnClick", () => UnityEngine.Object.FindObjectOfType<UI_NewSweepResultPopUp>() != null && UI_NewSweepResultPopUp.Instance.m_isShow);
                Assert.Equal(tickets - 1, Player.getItemQuantity(1604));
                Assert.Equal(gold + 100, Player.getGoldValue());
            }
        }
    }
}
