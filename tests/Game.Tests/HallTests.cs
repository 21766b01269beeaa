using System;
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    internal static class HallStart
    {
        /// <summary>
        /// Starts offline (or online, against the game-server stand-in), as StartTests does, and
        /// waits until the hall's UI manager is Done.
        /// </summary>
        internal static IDisposable ToHall(bool online = false)
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("DATASERVER_PORT", StartTests.DataServerPort());
            Environment.SetEnvironmentVariable("GAMESERVER_PORT", StartTests.FreePort());
            Environment.SetEnvironmentVariable("PLAYER_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "hall-test-" + Guid.NewGuid().ToString("N")));
            IDisposable run = Player.Program.Setup(AppContext.BaseDirectory);
            Host.LoadScene("StartingSceneNew");
            Assert.True(Player.Program.RunUntil(() => StartingSceneController.Instance.state == StartingSceneControllerState.startingDone, 30));
            Player.Program.Tap(online ? "OnlineButton" : "OfflineButton");
            Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall" && DataManager.Instance.GetPlayerData != null, 60));
            Assert.True(Player.Program.RunUntil(() => UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 20));
            return run;
        }

        /// <summary>A tap once the screen has settled (rows are built over frames), then its result.</summary>
        internal static void Tap(string line, Func<bool> until)
        {
            Player.Program.RunUntil(() => false, 0.5);
            Player.Program.Tap(line);
            Assert.True(Player.Program.RunUntil(until, 60), line);
        }
    }

    [Collection("GameSingletons")]
    public class HallTests
    {
        /// <summary>
        /// The main page's mail button (onClickMail) opens the mail box: the box takes the player's
        /// mail, hides the mail content and asks the server for newer mail; the list is built only
        /// when the server answers, so offline the box stays empty.
        /// </summary>
        [Fact]
        public void MailButton_OpensMailBoxAndWaitsForServer()
        {
            using (HallStart.ToHall())
            {
                DataManager.Instance.GetPlayerData.mailDictionary[1] = new Dorvimex.Game.Entity.MailDBEntity { mailKey = 1, title = "A" };
                UI_MainPagePanel.Instance.onClickMail();
                UI_MailPopUp box = UI_MailPopUp.Instance;
                Assert.True(box.m_isShow);
                Assert.False(box.mailContent.activeSelf);
                Assert.Empty(box.mailArea.GetComponentsInChildren<MailPrefab>(true));
            }
        }

        /// <summary>
        /// A vertical item scroll view at its first item, released just short of a full cell
        /// upward, settles onto the next item, as its drag's wrap counts upward as next; setting
        /// DefaultIndex then shows the item chosen.
        /// </summary>
        [Fact]
        public void VerticalScrollView_ReleasedUpwardSettlesOnTheNextItem()
        {
            Host.Reset();
            ScrollRows rows = new UnityEngine.GameObject("Rows").AddComponent<ScrollRows>();
            rows.Type = ScrollType.Vertical;
            rows.Data = Enumerable.Range(0, 3).Select(i => new UnityEngine.GameObject("Row")).ToList();
            rows.Item.cellSize = new UnityEngine.Vector2(100, 100);
            Host.RunFrame();
            rows.OnPointerDown(null);
            rows.Item.transform.localPosition = new UnityEngine.Vector3(0, 98, 0);
            rows.OnPointerUp(null);
            Host.RunFrame();
            Assert.Equal(1, rows.CurrentIndex);
            rows.DefaultIndex = 2;
            Assert.Equal(2, rows.CurrentIndex);
        }

        class ScrollRows : ItemScrollView { }

        /// <summary>
        /// A paged grid set up in the inspector with no custom swipe listeners (its UnityEvent is
        /// there, empty) pages forward on a leftward swipe.
        /// </summary>
        [Fact]
        public void ChangeViewGrid_SwipeWithAnEmptyCustomEventPages()
        {
            Host.Reset();
            new UnityEngine.GameObject("Runner").AddComponent<CoroutineRunner>();
            ChangeViewGrid pages = new UnityEngine.GameObject("Pages").AddComponent<ChangeViewGrid>();
            pages.customMoveNext = new UnityEngine.Events.UnityEvent();
            for (int i = 0; i < 3; i++) new UnityEngine.GameObject("Page").transform.SetParent(pages.Grid.transform);
            pages.Initialize();
            pages.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new UnityEngine.Vector2(100, 0) });
            pages.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null) { position = UnityEngine.Vector2.zero });
            Host.RunFrame();
            Assert.Equal(1, pages.CurrentItemIndex);
        }

        /// <summary>
        /// The hall's character: the dialog rows of DecorationDialogExcelEntity.csv that wait for a
        /// tap arm the bubble; a tap on the character shows the dialog's text for the worn
        /// character (the day's row or the night's), and a tap on the bubble follows the row's link
        /// (the friend list by day, the decorations by night).
        /// </summary>
        [Fact]
        public void CharacterTap_ShowsTheBubbleAndTheBubbleTapFollowsItsLink()
        {
            using (HallStart.ToHall())
            {
                // The offline player wears no character yet (decoration 0): wear the table's character.
                new Dorvimex.Game.Entity.ChangeDecorationGOP(Dorvimex.Game.Utilities.DecorationType.Main_Char, 1).execute(DataManager.Instance.GetPlayerData);
                UI_MainPagePanel hall = UI_MainPagePanel.Instance;
                hall.ResetBubble();
                Player.Program.RunUntil(() => false, 0.2);
                Assert.False(hall.chaBubbleAnimator.gameObject.activeSelf);

                hall.OnCharacterClick();
                Assert.True(hall.chaBubbleAnimator.gameObject.activeSelf);
                Assert.Contains(hall.chaBubbleText.text, new[] { "白天好！去看看朋友吧", "晚安！換個裝扮吧" });

                hall.OnBubbleClick();
                Assert.True(DataManager.Instance.GetPlayerData.synchronizedNowTime.Hour is >= 6 and <= 16
                    ? UI_FriendListPopUp.Instance.m_isShow : Dorvimex.Game.UI.UI_ChangeDecorationPopup.Instance.m_isShow);
            }
        }

        /// <summary>
        /// The arena (PvP_OnClick), online: the server's CheckPVPIsAvalible answer opens the arena
        /// panel at the player's rank (ArenaRankExcelEntity.csv), which asks for opponents: the
        /// stand-in's set of three arena players.
        /// </summary>
        [Fact]
        public void ArenaButton_OnlineOpensTheArenaAtThePlayersRankWithItsOpponents()
        {
            using (HallStart.ToHall(online: true))
            {
                UI_MainPagePanel.Instance.PvP_OnClick();
                Assert.True(Player.Program.RunUntil(() => UI_PvPPanel.Instance.m_isShow, 10));
                Player.Program.RunUntil(() => false, 1);

                Assert.Equal(1, DataManager.Instance.GetPlayerData.playerDBEntity.arenaLevelData.level);
                Assert.Equal(3, DataManager.Instance.getCurrentArenaOpponent().list.Count);
                Assert.DoesNotContain(Object.FindObjectsOfType<MultiUIPanelBase>(), p => p.m_isShow && p is UI_LoadingTimeOutPopUp);
            }
        }

        /// <summary>
        /// The return to the login page (UI_PlayerSettingPanel.OnClick_ReturnToLoginPage) loads
        /// StartingSceneNew; going in again reaches the hall, with the game's texts still there
        /// (the second load of the tables hands the localizer the converter's texts again).
        /// </summary>
        [Fact]
        public void ReturnToLoginPage_AndInAgainKeepsTheTexts()
        {
            using (HallStart.ToHall())
            {
                UI_PlayerSettingPanel.Instance.OnClick_ReturnToLoginPage();
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "StartingSceneNew"
                    && StartingSceneController.Instance != null && StartingSceneController.Instance.state == StartingSceneControllerState.startingDone, 30));
                Player.Program.Tap("OfflineButton");
                Assert.True(Player.Program.RunUntil(() => SceneManager.GetActiveScene().name == "GameHall"
                    && UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done, 60));

                Assert.True(UI_MainPagePanel.Instance.m_isShow);
                Assert.Equal("錯誤", PanelContentExcelManager.GetContentText("Starting_ErrorTitle"));
            }
        }
    }
}
