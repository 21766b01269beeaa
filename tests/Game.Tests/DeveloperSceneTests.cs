using System;
using System.IO;
using Dorvimex.Game.Entity;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class DeveloperSceneTests
    {
        /// <summary>
        /// Temp_FakeData started by name, as the editor opens it: its tables are there (the first
        /// chapter and stage shown, the hero panel on the allowed hero), and its Go button opens the
        /// fight of that stage with the panel's hero, whose opening runs; the pause menu's direct win
        /// ends it back in Temp_FakeData.
        /// </summary>
        [Fact]
        public void FakeDataScene_StartedByName_PreparesItsDataAndOpensItsFight()
        {
            using (Setup())
            {
                // The stages' chapter index is built once per process: a new manager, as in a new process
                // (an earlier test loaded other stages).
                CampaignStageExcelManager.Instance = new CampaignStageExcelManager();
                Player.Program.LoadFirstScene("Temp_FakeData");
                Assert.True(Player.Program.RunUntil(() => IngameFakeDataPrepare.Instance != null && IngameFakeDataPrepare.Instance.txtStage.text == "1", 10));
                Assert.Equal("Normal_1", IngameFakeDataPrepare.Instance.txtChapter.text);
                Assert.Equal(1, IngameFakeDataPrepare.Instance.heroPanels[0].heroData.heroId);

                Player.Program.Tap("IngameFakeDataPrepare.btnGO_OnClick");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count > 0, 30));
                BattleContorller battle = BattleContorller.Instance;
                Assert.Equal("Temp_FakeData", battle.comeFromScene);
                Assert.Equal("Normal_1_1", battle.normalFightData.stageData.ID);
                Assert.Equal("Hero_001", Assert.Single(battle.CharaList).Unit.Data.m_prefabName);
                Assert.True(Player.Program.RunUntil(() => IngameUIController.Instance.IsBeginGameFinish && IngameUIController.Instance.IsWaveInfoFinish, 30));

                Player.Program.Tap("BattleContorller.pauseToDirectWin");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Temp_FakeData", 60));
            }
        }

        /// <summary>
        /// Temp_FakeSummitPVP: its Go button opens the summit fight of its one hero a side, whose
        /// opening fills the round's team places and starts the units; the pause menu's direct win
        /// ends the summit back in the scene.
        /// </summary>
        [Fact]
        public void FakeSummitScene_OpensTheSummitFightAndComesBack()
        {
            using (Setup())
            {
                Player.Program.LoadFirstScene("Temp_FakeSummitPVP");
                Assert.True(Player.Program.RunUntil(() => SummitPVPDataPrepare.Instance != null
                    && SummitPVPDataPrepare.Instance.allyHeroTeam[0].heroes[0].heroData.heroId == 1, 10));
                Player.Program.Tap("SummitPVPDataPrepare.onClick_GoButton");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count > 0, 30));
                BattleContorller battle = BattleContorller.Instance;
                Assert.Equal(BattleContorller.GameMode.SummitPVP, battle.m_gameMode);
                Assert.Equal(1, battle.uiStartingSummitData.enemyTeam[0].hero.heroId);
                Assert.True(Player.Program.RunUntil(() => IngameUIController.Instance.IsBeginGameFinish && IngameUIController.Instance.IsWaveInfoFinish, 30));

                Player.Program.Tap("BattleContorller.pauseToDirectWin");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Temp_FakeSummitPVP", 60));
                Assert.True(battle.summitPvpFightData.isAttackerWin);
            }
        }

        /// <summary>
        /// SkillTest: the fight scene's controller in its SkillTest mode starts its test hero beside
        /// the test's controller, whose hero switch reads the typed (defaulted) hero's rows.
        /// </summary>
        [Fact]
        public void SkillTestScene_StartsItsTestHeroAndSwitchesHero()
        {
            using (Setup())
            {
                // An earlier test's fight end leaves its mode for the hall, which a new process has not.
                object mode;
                DataPass.GetParameter(SceneLoadingSystem.INGAME_MODE, out mode, true);
                Player.Program.LoadFirstScene("SkillTest");
                Assert.True(Player.Program.RunUntil(() => BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count > 0, 10));
                Assert.Equal(BattleContorller.GameMode.SkillTest, BattleContorller.Instance.m_gameMode);

                SkillTestController test = UnityEngine.Object.FindObjectOfType<SkillTestController>();
                test.onClickWitchHero();
                Assert.Equal("1", test.ID.text);

                // Hero 2's skill and ultimate bundles are on the patcher's list but its hero bundle
                // is not: the switch stops at the hero bundle and spawns no hero.
                foreach (int skill in HeroAwakenExcelManager.Instance.GetDataByID("2_0").newSkillList)
                {
                    string bundle = HeroSkillExcelManager.Instance.GetDataByID(skill).skillFunctionName + ".unity3d";
                    DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[bundle] = new Dorvimex.Game.Utilities.SingleBundleVersion(bundle, 1);
                }

                test.ID.text = "2";
                test.onClickWitchHero();
                Player.Program.RunUntil(() => false, 0.5);
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<BattleUnitController>(), unit => unit.Unit != null && unit.Unit.Data.m_id == 2);
            }
        }

        /// <summary>
        /// TimeOutDisconnect started by name: its checks read the data server's server list and game
        /// version; the version step shows the login page's version label, which this scene does not
        /// hold, so it shows the version-file error with only its Return button.
        /// </summary>
        [Fact]
        public void TimeOutDisconnectScene_StartedByName_ShowsItsErrorWithOnlyTheReturnButton()
        {
            using (Setup())
            {
                Player.Program.LoadFirstScene("TimeOutDisconnect");
                TimeoutReconnect_Manager manager = null;
                Assert.True(Player.Program.RunUntil(() => (manager = UnityEngine.Object.FindObjectOfType<TimeoutReconnect_Manager>()) != null
                    && manager.txtInformation.text == PanelContentExcelManager.GetContentText("TOReconnet_GameVersionFileError"), 10));
                Assert.True(manager.btnReturnToStart.gameObject.activeSelf);
                Assert.False(manager.btnReLoginToGameHall.gameObject.activeSelf);
            }
        }

        internal static IDisposable Setup()
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("DATASERVER_PORT", StartTests.DataServerPort());
            Environment.SetEnvironmentVariable("GAMESERVER_PORT", StartTests.FreePort());
            Environment.SetEnvironmentVariable("PLAYER_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "dev-test-" + Guid.NewGuid().ToString("N")));
            return Player.Program.Setup(AppContext.BaseDirectory);
        }
    }
}
