using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class BattleTests
    {
        /// <summary>
        /// A campaign fight started from the hall as the team panel's Go button starts it
        /// (UI_MainUIManager.SwitchToInGameScene): the loading scene opens Real_NormalFight, whose
        /// controller reads the fight data from DataPass and builds one unit per hero and the wave's
        /// monster table. Hero 1 (star 1, level 1): Life = star's 10 x level base 100 = 1000, and the
        /// unit starts at full life. The opening runs (the begin banner, the wave information, the wave's monster) and
        /// the pause menu's direct win ends the fight back in the hall with the stage's request made.
        /// </summary>
        [Fact]
        public void NormalFight_FromGameHall_BuildsHeroUnitsAndWaveMonsters()
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("DATASERVER_PORT", StartTests.DataServerPort());
            Environment.SetEnvironmentVariable("GAMESERVER_PORT", StartTests.FreePort());
            Environment.SetEnvironmentVariable("PLAYER_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "battle-test-" + Guid.NewGuid().ToString("N")));
            using (Player.Program.Setup(AppContext.BaseDirectory))
            {
                Host.LoadScene("StartingSceneNew");
                Assert.True(Player.Program.RunUntil(() => StartingSceneController.Instance.state == StartingSceneControllerState.startingDone, 30));
                Player.Program.Tap("OfflineButton");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall" && DataManager.Instance.GetPlayerData != null, 60));

                Assert.Equal(GameOPResultCode.Success, new GainHeroGOP(1).execute(DataManager.Instance.GetPlayerData));
                NormalFightData fight = new NormalFightData("Normal_1_1");
                fight.playerHeroTeam = new HeroTeamDBEntity();
                fight.playerHeroTeam.heroList.Add(1, new SingleHeroFightData(1, 100, 0));
                UI_MainUIManager.Instance.SwitchToInGameScene(fight);

                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count > 0, 30));
                BattleContorller battle = BattleContorller.Instance;
                Assert.Equal(BattleContorller.GameMode.NormalFight, battle.m_gameMode);
                Assert.Equal("GameHall", battle.comeFromScene);
                BattleUnitController hero = Assert.Single(battle.CharaList);
                Assert.Equal(BattleUnitController.UnitCamp.PLAYER, hero.BattleUnitCamp);
                Assert.Equal("Hero_001", hero.Unit.Data.m_prefabName);
                Assert.Equal(1000, hero.Unit.MaxHP);
                Assert.Equal(1000, hero.Unit.HP);
                Assert.Equal("Monster_001", Assert.Single(EnemyDataList.DataTable).Value.m_prefabName);
                Assert.Single(EnemyDataList.waveData);

                // The opening waits on the UI animator's end state (EndStateBehavior) and then on
                // the wave information's, and the wave's monster comes on; the pause menu's direct win then ends the fight, which
                // goes back through the loading scene to the hall.
                Assert.True(Player.Program.RunUntil(() => IngameUIController.Instance.IsBeginGameFinish && IngameUIController.Instance.IsWaveInfoFinish
                    && battle.BattleEnemyList.Count > 0, 30));
                battle.pauseToDirectWin();
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall", 60));
                Assert.True(fight.isWin);
                Assert.NotNull(DataManager.Instance.victoryCampaignRequest);
            }
        }
    

        /// <summary>
        /// An earlier test's fight that ended without its hall leaves its "from the fight" mark
        /// for the next hall, which would show that fight's result first.
        /// </summary>
        static void ForgetEarlierFight()
        {
            object mark;
            DataPass.GetParameter(SceneLoadingSystem.IsFromInGame, out mark, true);
        }

        /// <summary>
        /// The campaign online, as a player taps it: the episode's chapter, the first stage's
        /// information, the team of three (SetHeroTeam), EnterCampaignStage to the fight, the pause
        /// menu's direct win (VictoryCampaignStage answered) back to the hall's win panel, whose tap
        /// applies the victory: the stage has its three stars and the second stage opens. The
        /// second stage, entered with the saved team, is lost from the pause menu: the lose panel.
        /// </summary>
        [Fact]
        public void Campaign_Online_StageWonThenNextStageLost()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall(online: true))
            {
                PlayerData player = DataManager.Instance.GetPlayerData;
                foreach (string tap in new[] { "UI_MainPagePanel.Campaign_OnClick", "CampaignEpisode_SItem.onClick",
                    "NewCampaignStageBlock.onClick", "UI_StageInformationPanel.Ready_OnClick",
                    "TeamArrangePanel_SItem#1.OnClick", "TeamArrangePanel_SItem#2.OnClick", "TeamArrangePanel_SItem#3.OnClick",
                    "UI_TeamArrangePanel.onClickGetLeaderListButton" })
                    Player.Program.Tap(tap);
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && IngameUIController.Instance.IsWaveInfoFinish, 60));
                Player.Program.Tap("BattleContorller.pauseToDirectWin");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall"
                    && UnityEngine.Object.FindObjectOfType<UI_NewBattleResultWin>() != null && UI_NewBattleResultWin.Instance.m_isShow
                    && DataManager.Instance.victoryCampaignResponse != null, 60));
                Assert.Equal(StageProgressState.OverProgress, player.checkStageProgress(CampaignStageExcelManager.Instance.GetDataByID("Normal_1_2")));
                Player.Program.RunUntil(() => false, 2);
                Player.Program.Tap("UI_NewBattleResultWin");
                Assert.Equal(3, player.starContainer.getData(CampaignStageExcelManager.Instance.GetDataByID("Normal_1_1"), player).star);
                Assert.Equal(StageProgressState.Newest, player.checkStageProgress(CampaignStageExcelManager.Instance.GetDataByID("Normal_1_2")));

                Player.Program.RunUntil(() => false, 2);
                foreach (string tap in new[] { "UI_ConfirmOnlyPopUp.Confirm_OnClick", "NewCampaignStageBlock#2.onClick",
                    "UI_StageInformationPanel.Ready_OnClick", "UI_TeamArrangePanel.onClickGetLeaderListButton" })
                    Player.Program.Tap(tap);
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && IngameUIController.Instance.IsWaveInfoFinish, 60));
                Player.Program.Tap("BattleContorller.pauseToQuitBattle");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall"
                    && UnityEngine.Object.FindObjectOfType<UI_BattleResultLose>() != null && UI_BattleResultLose.Instance.m_isShow, 60));
                Assert.Equal(0, player.starContainer.getData(CampaignStageExcelManager.Instance.GetDataByID("Normal_1_2"), player).star);
            }
        }
    

        /// <summary>
        /// The battle result pop-up (UI_BattleResultPopUp) of a far quest hides the win's retry; the
        /// next result, a replayable campaign stage's, shows it again.
        /// </summary>
        [Fact]
        public void BattleResultPopUp_AfterAFarQuestShowsRetryForAReplayableStage()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall())
            {
                UI_BattleResultPopUp result = UI_BattleResultPopUp.Instance;
                DataPass.SetParameter(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.FarQuest);
                result.Show(true);
                Player.Program.RunUntil(() => false, 0.2);
                Assert.False(result.retryButtonWin.activeSelf);

                DataPass.SetParameter(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.NormalFight);
                DataPass.SetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, new NormalFightData("Normal_1_1"));
                result.Show(true);
                Player.Program.RunUntil(() => false, 0.2);
                Assert.True(result.retryButtonWin.activeSelf);
            }
        }

        /// <summary>
        /// The battle result pop-up of a campaign win whose answer comes a few frames after it opens
        /// goes on to the stars; a second result shows only its own drop, not the first one's too.
        /// </summary>
        [Fact]
        public void BattleResultPopUp_LateResponseGoesOnAndASecondResultShowsOnlyItsDrops()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall())
            {
                UI_BattleResultPopUp result = UI_BattleResultPopUp.Instance;
                UnityEngine.Animator stars = result.starGroup.AddComponent<UnityEngine.Animator>();
                for (int showing = 1; showing <= 2; showing++)
                {
                    NormalFightData fight = new NormalFightData("Normal_1_1") { isWin = true, playerHeroTeam = new HeroTeamDBEntity() };
                    DataPass.SetParameter(SceneLoadingSystem.INGAME_MODE, BattleContorller.GameMode.NormalFight);
                    DataPass.SetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, fight);
                    DataManager.Instance.victoryCampaignResponse = null;
                    result.Show(true);
                    Player.Program.RunUntil(() => false, 0.2);
                    DataManager.Instance.victoryCampaignResponse = new Dorvimex.Game.Photon.Operations.VictoryCampaignStageResponse(GameOPResultCode.Success,
                        "Normal_1_1", new System.Collections.Generic.List<ItemDBEntity> { new ItemDBEntity(4001, 1, 0) }, null, 0, DateTime.Now);
                    Assert.True(Player.Program.RunUntil(() => result.victoryImage.activeSelf, 2));
                    stars.Play("Idle");
                    Player.Program.RunUntil(() => false, 0.2);
                    Assert.Single(result.itemArea.GetComponentsInChildren<ItemObject>(true));
                }
            }
        }

        /// <summary>
        /// The old battle result window greys its retry after a fight that met a raid boss; a tap on
        /// it then does not retry the stage.
        /// </summary>
        [Fact]
        public void BattleResultWin_GreyedRetryAfterARaidBossDoesNotRetry()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall())
            {
                new UnityEngine.GameObject("TutorialUIManager").AddComponent<TutorialUIManager>();
                Assert.Equal(GameOPResultCode.Success, new GainHeroGOP(1).execute(DataManager.Instance.GetPlayerData));
                NormalFightData fight = new NormalFightData("Normal_1_1") { isWin = true, playerHeroTeam = new HeroTeamDBEntity(), raidBoss = new RaidBossDBEntity() };
                fight.playerHeroTeam.heroList.Add(1, new SingleHeroFightData(1, 100, 0));
                UI_BattleResultWin win = UI_BattleResultWin.Instance;
                win.setData(fight, BattleContorller.GameMode.NormalFight);
                var response = new Dorvimex.Game.Photon.Operations.VictoryCampaignStageResponse(GameOPResultCode.Success, "Normal_1_1",
                    new System.Collections.Generic.List<ItemDBEntity>(), new System.Collections.Generic.List<MerchantDBEntity>(), 0, DateTime.Now);
                DataManager.Instance.victoryCampaignResponse = response;
                win.Show(true);
                Assert.True(Player.Program.RunUntil(() => win.merchantList == response.merchantList, 2));
                Assert.False(win.shouldRetryButtonActive);
                win.onClickRetryButton();
                Assert.False(win.isRetry);
            }
        }

        /// <summary>
        /// A coop room made from stage 1's information (the PUN stand-in's room, this player alone):
        /// InviteBroadcast is answered, and the start sets up the coop fight with this player's hero.
        /// </summary>
        [Fact]
        public void Coop_RoomFromAStage_InvitesAndStartsTheCoopFight()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall(online: true))
            {
                foreach (string tap in new[] { "UI_MainPagePanel.Campaign_OnClick", "CampaignEpisode_SItem.onClick",
                    "NewCampaignStageBlock.onClick", "UI_StageInformationPanel.Coop_OnClick", "UI_CoopRoomCreatePopup.ConfirmButton_OnClick" })
                    Player.Program.Tap(tap);
                Assert.True(Player.Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<UI_CoopRoomPanel>() != null
                    && UI_CoopRoomPanel.Instance.m_isShow && PhotonNetwork.inRoom, 10));
                Player.Program.Tap("UI_CoopRoomPanel.onClickInviteBroadcast");
                Player.Program.RunUntil(() => false, 2);
                Player.Program.Tap("UI_CoopRoomPanel.OnStartButtonClick");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight
                    && BattleContorller.Instance.CharaList.Count(c => c != null) == 1, 60));
            }
        }

        /// <summary>
        /// The far quest's reset (RefreshFarQuest) is answered and spends the day's reset; the map's
        /// first stage (the stand-in's opponents) opens its enemy pop-up; a second reset without
        /// quota shows the game's way to a higher VIP instead of a request.
        /// </summary>
        [Fact]
        public void FarQuest_ResetSpendsTheQuotaAndASecondResetPointsToVip()
        {
            ForgetEarlierFight();
            using (HallStart.ToHall(online: true))
            {
                PlayerData player = DataManager.Instance.GetPlayerData;
                Player.Program.Tap("UI_MainPagePanel.FarQuest_OnClick");
                Player.Program.Tap("UI_NewFarQuestPanel.onClick_ResetFarQuest");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");
                Assert.True(Player.Program.RunUntil(() => player.playerDBEntity.farQuestRefreshQuota == 0, 10));
                Player.Program.Tap("FarQuestEnemyItem#1");
                Assert.True(Player.Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<UI_FarQuestEnemyTeamInformationPopup>() != null
                    && UI_FarQuestEnemyTeamInformationPopup.Instance.m_isShow, 10));
                Player.Program.Tap("UI_NewFarQuestPanel.onClick_ResetFarQuest");
                Player.Program.Tap("UI_YesOrNoPopUp.Confirm_OnClick");
                Assert.True(Player.Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<UI_GoToVIPPopUp>() != null && UI_GoToVIPPopUp.Instance.m_isShow, 10));
            }
        }
    }
}
