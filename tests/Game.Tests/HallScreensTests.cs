using System.Linq;
using Object = UnityEngine.Object;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The hall's own screens as the Player reaches them online (guild, chat, profile, ranking,
    /// friends) or offline (index book): its taps, the game-server stand-in's answers, the screen.
    /// </summary>
    [Collection("GameSingletons")]
    public class HallScreensTests
    {
        static void Tap(string line)
        {
            Player.Program.Tap(line);
            Player.Program.RunUntil(() => false, 1.5);
        }

        static bool TimedOut()
        {
            return Object.FindObjectsOfType<MultiUIPanelBase>().Any(p => p.m_isShow && p is UI_LoadingTimeOutPopUp);
        }

        /// <summary>
        /// The guild without one: the create pop-up refuses an empty name and sends nothing; a typed
        /// name is sent (CreateGuild), the guild's own screen opens for it (GetMember), and leaving
        /// from its settings tab (LeaveGuild, confirmed) goes back to the guild list.
        /// </summary>
        [Fact]
        public void Guild_CreateRefusesAnEmptyNameThenOpensTheGuildScreenAndLeaving()
        {
            using (HallStart.ToHall(online: true))
            {
                Tap("UI_MainPagePanel.onClickGuild");
                Assert.True(UI_GuildCreateOrJoinPanel.Instance.m_isShow);
                Tap("UI_GuildCreateOrJoinPanel.OnCreateGuildButtonClick");
                Tap("UI_GuildCreatePopup.ConfirmButton_OnClick");
                Assert.True(UI_GuildCreatePopup.Instance.m_isShow);
                Assert.Null(DataManager.Instance.GetPlayerData.guildContainer.guildData);

                Tap("guildNameInput=Dragons");
                Tap("UI_GuildCreatePopup.ConfirmButton_OnClick");
                Assert.True(Player.Program.RunUntil(() => UI_Guild_NewPanel.Instance.m_isShow, 10));
                Assert.Equal("Dragons", DataManager.Instance.GetPlayerData.guildContainer.guildData.guildName);

                Tap("UI_Guild_NewPanel.SwitchPanels(4)");
                Tap("UI_GuildSettingsPanel.OnExitButtonClick");
                Tap("UI_YesOrNoPopUp.Confirm_OnClick");
                Assert.True(Player.Program.RunUntil(() => UI_GuildCreateOrJoinPanel.Instance.m_isShow, 10));
                Assert.Null(DataManager.Instance.GetPlayerData.guildContainer.guildData);
                Assert.False(TimedOut());
            }
        }

        /// <summary>
        /// The chat's world room: an empty message is refused and sends nothing; a typed one is sent
        /// (SendChatMessage) and comes back as the chat event, shown as a row of the room.
        /// </summary>
        [Fact]
        public void Chat_SendsATypedMessageThatShowsInTheRoom()
        {
            using (HallStart.ToHall(online: true))
            {
                Tap("UI_MainPagePanel.ChatSystem_OnClick");
                Tap("UI_ChatSystemPopUp.TabButton_OnClick(World)");
                Tap("UI_ChatSystemPopUp.SendButton_OnClick");
                UI_ChatSystemPopUp chat = UI_ChatSystemPopUp.Instance;
                Assert.Equal(0, chat.Grid.transform.childCount);

                Tap("serverInputField=Hello there");
                Tap("UI_ChatSystemPopUp.SendButton_OnClick");
                Assert.True(Player.Program.RunUntil(() => chat.Grid.GetComponentsInChildren<UnityEngine.UI.Text>()
                    .Any(t => t.text == "Hello there"), 10));
            }
        }

        /// <summary>
        /// The profile (onClickDecoration): an empty new nickname is refused by the pop-up's own
        /// check; a hero's picture picked from the picture list is sent (ChangePlayerPic) and worn.
        /// </summary>
        [Fact]
        public void Profile_RefusesAnEmptyNicknameAndWearsAPickedPicture()
        {
            using (HallStart.ToHall(online: true))
            {
                string name = DataManager.Instance.GetPlayerData.playerDBEntity.nickname;
                Tap("UI_MainPagePanel.onClickDecoration");
                Tap("UI_ChangeDecorationPopup.OnClick_ChangeNickName");
                Tap("UI_ChangeNamePopUp.ConfirmButton_OnClick");
                Assert.True(Dorvimex.Game.UI.UI_ChangeNamePopUp.Instance.m_isShow);
                Assert.Equal(name, DataManager.Instance.GetPlayerData.playerDBEntity.nickname);
                Tap("UI_ChangeNamePopUp.BlackBackground_OnClick");

                Tap("UI_ChangeDecorationPopup.OnClick_ChangePlayerPic");
                Tap("IconPrefab#1.onClick");
                Assert.True(Player.Program.RunUntil(() => DataManager.Instance.GetPlayerData.playerDBEntity.picName == "shero1", 10));
                Assert.False(TimedOut());
            }
        }

        /// <summary>
        /// The ranking: the panel shows the always-shown boards of XopLeaderboardExcelEntity.csv
        /// and asks for the first one (GetLeaderBoard): a row for each of the stand-in's six players.
        /// </summary>
        [Fact]
        public void Ranking_OnlineShowsTheBoardsAndTheFirstBoardsRows()
        {
            using (HallStart.ToHall(online: true))
            {
                Tap("UI_MainPagePanel.onClickRanking");
                UI_RankingPanel ranking = UI_RankingPanel.Instance;
                Assert.True(ranking.m_isShow);
                Assert.Equal(new[] { 1, 2 }, ranking.xopButtonArea.GetComponentsInChildren<XOPLeaderBoardSItem>(true)
                    .Where(b => b.excelData != null).Select(b => b.excelData.id));
                Assert.Equal(6, ranking.rankArea.GetComponentsInChildren<RankMember>(true).Length);
                Assert.False(TimedOut());
            }
        }

        /// <summary>The friend list, online: GetPlayerList is answered with the stand-in's two friends.</summary>
        [Fact]
        public void Friends_OnlineFriendListShowsTheFriends()
        {
            using (HallStart.ToHall(online: true))
            {
                Tap("UI_MainPagePanel.onClickFriend");
                Tap("UI_FriendListPopUp.onClickFriendListButton");
                Assert.True(Player.Program.RunUntil(() => UI_FriendListPopUp.Instance.currentFriend.text.StartsWith("2/"), 10));
                Assert.Equal(2, UI_FriendListPopUp.Instance.friendListArea.GetComponentsInChildren<FriendListSItem>(true).Length);
                Assert.False(TimedOut());
            }
        }

        /// <summary>The index book, which the hall scene holds, opens from the hall.</summary>
        [Fact]
        public void IndexBook_OpensFromTheHall()
        {
            using (HallStart.ToHall())
            {
                Tap("UI_MainPagePanel.onClickIndexBook");
                Assert.True(UI_IndexBookPanel.Instance.m_isShow);
            }
        }
    }
}
