using System;
using System.IO;
using Dorvimex.Game.Entity;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("tcore")]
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
            Host.Reset();
            Environment.SetEnvironmentVariable("DATASERVER_PORT", StartTests.DataServerPort());
            Environment.SetEnvironmentVariable("GAMESERVER_PORT", StartTests.FreePort());
            Environment.SetEnvironmentVariable("PLAYER_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "dev-test-" + Guid.NewGuid().ToString("N")));
            using (Player.Program.Setup(AppContext.BaseDirectory))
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
    }
}
