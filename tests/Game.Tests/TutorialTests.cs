using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    [Collection("GameSingletons")]
    public class TutorialTests
    {
        /// <summary>
        /// TutorialStartingScene started by name, as the login page's tutorial button opens it: its
        /// table load starts its intro fight (stage Normal_1_1, the scene's three heroes), where the
        /// battle tutorial's first step types its text over the foreground; a tap while it types
        /// shows it whole, the next tap ends the step, and the step chained on it (the ultimate
        /// gem's) starts. The pause menu's direct win
        /// goes back to the start screen.
        /// </summary>
        [Fact]
        public void TutorialStartingScene_OpensItsFightWithTheBattleTutorialSteps()
        {
            using (DeveloperSceneTests.Setup())
            {
                Player.Program.LoadFirstScene("TutorialStartingScene");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && BattleContorller.Instance.CharaList.Count > 0, 30));
                BattleContorller battle = BattleContorller.Instance;
                Assert.Equal("TutorialStartingScene", battle.comeFromScene);
                Assert.Equal("Normal_1_1", battle.normalFightData.stageData.ID);
                Assert.Equal(3, battle.CharaList.Count);

                NewBattleTutorialController tutorial = NewBattleTutorialController.Instance;
                Assert.True(Player.Program.RunUntil(() => tutorial.blockingList[0].activeSelf && tutorial.text.text != string.Empty, 30));
                string typed = tutorial.text.text;
                Player.Program.Tap("BattleTutorialBlocking0");
                Player.Program.RunUntil(() => false, 1);
                Assert.True(tutorial.blockingList[0].activeSelf);
                Assert.True(tutorial.text.text.Length > typed.Length + 1);
                string first = tutorial.text.text;
                Player.Program.Tap("BattleTutorialBlocking0");
                Assert.True(Player.Program.RunUntil(() => tutorial.blockingList[1].activeSelf && tutorial.text.text != string.Empty, 10));
                Assert.False(tutorial.blockingList[0].activeSelf);
                Assert.NotEqual(first, tutorial.text.text);

                Player.Program.Tap("BattleContorller.pauseToDirectWin");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "StartingSceneNew", 60));
                // The scene marked the tables loaded (the patcher's next load clears it), and the
                // fight read the hero pictures while the art bundles were unloaded (started by name, no
                // start read the bundle list), which the picture cache keeps: the
                // next test loads both anew.
                UnityExcelManagerLoader.Instance.ExcelIsAlreadyLoaded = false;
                ImageLoader.imageTable.Clear();
            }
        }
    }
}
