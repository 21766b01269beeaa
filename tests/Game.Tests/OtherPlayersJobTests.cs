using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.HallStart;

namespace Game.Tests
{
    /// <summary>
    /// The jobs that read the other players of the game-server stand-in's world (NewPlayer.csv's
    /// "player" rows) as the Player joins them online: the arena, the summit arena, the friends and
    /// the ranking boards, with the refusals that they rest on.
    /// </summary>
    [Collection("GameSingletons")]
    public class OtherPlayersJobTests
    {
        static PlayerData Player { get { return DataManager.Instance.GetPlayerData; } }

        static bool Alert(string message)
        {
            return UnityEngine.Object.FindObjectsOfType<TextAlertObject>().Any(a => a.isOpen && a.message.Contains(message));
        }

        /// <summary>The arena (PvP_OnClick) started (StartArena) and its opponents asked for.</summary>
        static void OpenArena()
        {
            UI_MainPagePanel.Instance.PvP_OnClick();
            Assert.True(global::Player.Program.RunUntil(() => UI_PvPPanel.Instance.m_isShow && DataManager.Instance.getCurrentArenaOpponent() != null, 10));
        }

        /// <summary>
        /// Job 10, the arena: its opponents shown, a challenge on the first (team arrange,
        /// ArenaStartFight, the arena fight), won from the pause menu (ArenaFinishFight) shows the
        /// result; the fight starts the cooldown, so a challenge on the second is refused until the
        /// cooldown is released (ArenaRelaseCooldown); the result closes and the second is challenged.
        /// </summary>
        [Fact]
        public void Arena_AChallengeFightsWinsShowsTheResultAndStartsTheCooldown()
        {
            using (HallStart.ToHall(true))
            {
                OpenArena();
                Tap("UI_ArenaOpponent#1.btnOnClick_Challenge", () => UI_TeamArrangePanel.Instance.m_isShow);
                Assert.Equal("Alice", UI_PvPPanel.Instance.uiOpponents[0].txtName.text);
                foreach (string hero in new[] { "TeamArrangePanel_SItem#1.OnClick", "TeamArrangePanel_SItem#2.OnClick", "TeamArrangePanel_SItem#3.OnClick" })
                    global::Player.Program.Tap(hero);
                Tap("UI_TeamArrangePanel.onClickGetLeaderListButton", () => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && IngameUIController.Instance.IsWaveInfoFinish);
                Assert.Equal(BattleContorller.GameMode.PVP, BattleContorller.Instance.m_gameMode);
                Tap("BattleContorller.pauseToDirectWin", () => SceneManager.GetActiveScene().name == "GameHall"
                    && UnityEngine.Object.FindObjectOfType<UI_PVPResultWinPopup>() != null && UI_PVPResultWinPopup.Instance.m_isShow);
                Assert.NotNull(DataManager.Instance.finishArenaResponse);

                Tap("UI_ArenaOpponent#2.btnOnClick_Challenge", () => Alert("ArenaFightIsOnCooldown"));
                Tap("UI_PvPPanel.btnOnClick_ReleaseCooldown", () => Player.getNextArenaFightCooldown().TotalSeconds <= 0);
                Tap("UI_PVPResultWinPopup.onClickReturnToMain", () => !UI_PVPResultWinPopup.Instance.m_isShow);
                Tap("UI_ArenaOpponent#2.btnOnClick_Challenge", () => UI_TeamArrangePanel.Instance.m_isShow);
            }
        }

        /// <summary>
        /// A challenge is refused by the game's own checks, with its message: during the cooldown
        /// after a fight, and with no arena fight left today; the team arrange does not open.
        /// </summary>
        [Theory]
        [InlineData(0, 5, "ArenaFightIsOnCooldown")]
        [InlineData(30, 0, "ArenaFightHasNoQuota")]
        public void Arena_AChallengeIsRefusedDuringTheCooldownAndWithNoFightLeft(int lastFightMinutesAgo, int fightsLeft, string message)
        {
            using (HallStart.ToHall(true))
            {
                OpenArena();
                Player.playerDBEntity.arenaCooldown = Player.synchronizedNowTime.AddMinutes(-lastFightMinutesAgo);
                Player.playerDBEntity.arenaQuota = fightsLeft;
                Tap("UI_ArenaOpponent#1.btnOnClick_Challenge", () => Alert(message)
                    || (UnityEngine.Object.FindObjectOfType<UI_GoToVIPPopUp>() != null && UI_GoToVIPPopUp.Instance.m_isShow));
                Assert.False(UnityEngine.Object.FindObjectOfType<UI_TeamArrangePanel>() != null && UI_TeamArrangePanel.Instance.m_isShow);
            }
        }

        /// <summary>
        /// Job 10, the summit arena (onClickSummitPVP): a player of nine heroes opens it
        /// (StartHyperArena), sees its opponents and their teams of nine (GetHyperArenaOpponent);
        /// a challenge places its nine heroes in three teams, the fight starts
        /// (HyperArenaStartFight) and, won from the pause menu, ends (HyperArenaFinishFight).
        /// </summary>
        [Fact]
        public void Summit_OpensShowsTheOpponentsAndAFightEndsFromThePauseMenu()
        {
            using (HallStart.ToHall(true))
            {
                Assert.Equal(9, Player.heroDictionary.Count);
                UI_MainPagePanel.Instance.onClickSummitPVP();
                Assert.True(global::Player.Program.RunUntil(() => UI_SummitPVPPanel.Instance.m_isShow
                    && UI_SummitPVPPanel.Instance.uiOpponents[0].data != null, 10));
                Assert.Equal(new[] { "Dave", "Eve", "Frank" }, UI_SummitPVPPanel.Instance.uiOpponents.Select(o => o.data.nickName));
                Assert.Equal(9, UI_SummitPVPPanel.Instance.uiOpponents[0].data.heroTeam.Count);

                Tap("UI_SummitArenaOpponent#1.btnOnClick_Challenge", () => UI_SummitTeamArrangePanel.Instance.m_isShow);
                RealHeroObject[] grid = UnityEngine.Object.FindObjectsOfType<RealHeroObject>().Where(h => h.transform.parent.name == "heroGrid").ToArray();
                for (int team = 1; team <= 3; team++)
                {
                    global::Player.Program.Tap("UI_SummitTeamArrangePanel.onClick_changeTeam(" + team + ")");
                    foreach (RealHeroObject hero in grid.Skip((team - 1) * 3).Take(3))
                        hero.onClick();
                }
                Tap("UI_SummitTeamArrangePanel.onClick_GoFight", () => SceneManager.GetActiveScene().name == "Real_NormalFight"
                    && BattleContorller.Instance != null && IngameUIController.Instance.IsWaveInfoFinish);
                Assert.Equal(BattleContorller.GameMode.SummitPVP, BattleContorller.Instance.m_gameMode);
                Tap("BattleContorller.pauseToDirectWin", () => SceneManager.GetActiveScene().name == "GameHall"
                    && UnityEngine.Object.FindObjectOfType<UI_SummitPVPResultWinPopup>() != null && UI_SummitPVPResultWinPopup.Instance.m_isShow);
                Assert.NotNull(DataManager.Instance.finishHyperArenaResponse);
            }
        }

        /// <summary>The summit's start request, given its answer as the server would send it.</summary>
        class StartHyperArena : StartHyperArena_ClientRequest
        {
            public StartHyperArena() : base(null) { }
            public void Answer(Dorvimex.Game.Photon.Operations.StartingHyperArenaResponse response) { receiveServerResponseCallBack(response); }
        }

        /// <summary>
        /// Entering the summit (StartHyperArena) adds the talent stones it grants to those the player
        /// already holds.
        /// </summary>
        [Fact]
        public void Summit_EntryAddsTheGrantedTalentStonesToThoseHeld()
        {
            using (HallStart.ToHall())
            {
                int talent = Dorvimex.Game.Utilities.GameDefinitions.Instance.ITEM_TALENT_ID;
                Player.itemDictionary[talent] = new ItemDBEntity(talent, 5);
                new StartHyperArena().Answer(new Dorvimex.Game.Photon.Operations.StartingHyperArenaResponse(
                    Dorvimex.Game.Utilities.GameOPResultCode.Success, Player.playerDBEntity, new HeroTeamDBEntity(), new ItemDBEntity(talent, 20)));
                Assert.Equal(25, Player.itemDictionary[talent].quantity);
            }
        }

        /// <summary>
        /// The summit refuses a player of fewer than nine heroes (HyperArenaRequestNineHeroes) and
        /// sends nothing; its fight refuses teams that do not hold nine (HeroPerTeamNotMatched).
        /// </summary>
        [Fact]
        public void Summit_RefusesFewerThanNineHeroesAndTeamsNotFull()
        {
            using (HallStart.ToHall(true))
            {
                HeroDBEntity ninth = Player.heroDictionary[9];
                Player.heroDictionary.Remove(9);
                Tap("UI_MainPagePanel.onClickSummitPVP", () => Alert("HyperArenaRequestNineHeroes"));
                Assert.False(UI_SummitPVPPanel.Instance.m_isShow);

                Player.heroDictionary[9] = ninth;
                Tap("UI_MainPagePanel.onClickSummitPVP", () => UI_SummitPVPPanel.Instance.m_isShow && UI_SummitPVPPanel.Instance.uiOpponents[0].data != null);
                Tap("UI_SummitArenaOpponent#1.btnOnClick_Challenge", () => UI_SummitTeamArrangePanel.Instance.m_isShow);
                Tap("UI_SummitTeamArrangePanel.onClick_GoFight", () => Alert("HeroPerTeamNotMatched"));
                Assert.Equal("GameHall", SceneManager.GetActiveScene().name);
            }
        }

        static string[] Rows()
        {
            return UI_FriendListPopUp.Instance.friendListArea.GetComponentsInChildren<FriendListSItem>(true).Select(r => r.playerName.text).ToArray();
        }

        /// <summary>
        /// Job 13, the friends: the friend list and the players asking (GetPlayerList); one accepted
        /// (AcceptFriend) leaves the asking list and shows among the friends, the other declined
        /// (DeclineFriend) leaves it; a player found by name (SearchPlayer) is asked to be a friend
        /// (AddFriend); an invited player's condition gift (GetConditionGift) is given.
        /// </summary>
        [Fact]
        public void Friends_AcceptDeclineAddFromASearchAndTheConditionGift()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickFriend();
                Tap("UI_FriendListPopUp.onClickTab(FriendList)", () => Rows().SequenceEqual(new[] { "Alice", "Dave" }));
                Tap("UI_FriendListPopUp.onClickTab(AcceptList)", () => Rows().SequenceEqual(new[] { "Bob", "Eve" }));
                Tap("FriendListSItem#1.onClickAccept", () => Rows().SequenceEqual(new[] { "Eve" }));
                Tap("FriendListSItem#1.onClickDeclineAccept", () => Rows().Length == 0);
                Tap("UI_FriendListPopUp.onClickTab(FriendList)", () => Rows().SequenceEqual(new[] { "Alice", "Bob", "Dave" }));

                Tap("searchName=Carol", () => true);
                Tap("UI_FriendListPopUp.onClickSearchButton", () => UI_FriendDetailPopUp.Instance.m_isShow && UI_FriendDetailPopUp.Instance.playerName.text == "Carol");
                Tap("UI_FriendDetailPopUp.onClickAddFriendButton", () => !UI_FriendDetailPopUp.Instance.m_isShow);

                int gems = Player.getItemQuantity(2);
                Tap("UI_FriendListPopUp.onClickTab(InviteList)", () => UI_FriendListPopUp.Instance.inviteArea.GetComponentsInChildren<FriendListSItem>().Length == 1);
                Tap("FriendListSItem#1.onClickGetCondtion", () => Player.getItemQuantity(2) == gems + 10);
                Assert.True(UI_GetItemPopUp.Instance.m_isShow);
            }
        }

        /// <summary>
        /// The helper choice shows a friend's hero (of the friend list, here hero 1 at level 4) no
        /// higher than the team's average level, on its own copy: the friend list's hero keeps its
        /// level, which a later opening with a higher average shows.
        /// </summary>
        [Fact]
        public void SelectFriend_CapsAFriendsHeroAtTheAverageOnlyForThatOpening()
        {
            using (HallStart.ToHall(true))
            {
                var definitions = Dorvimex.Game.Utilities.GameDefinitions.Instance;
                definitions.SELECT_FRIEND_TOKEN = definitions.SELECT_NOTFRIEND_TOKEN = new ItemDBEntity(2, 1);
                var hero = new HeroDBEntity { heroId = 1, exp = 450 };
                DataManager.Instance.friendList = new System.Collections.Generic.Dictionary<PlayerPartialData, HeroDBEntity> { { new PlayerPartialData { playerKey = 1001, nickName = "Alice" }, hero } };
                var noLeaders = new Dorvimex.Game.Photon.Operations.GetLeaderListResponse(Dorvimex.Game.Utilities.GameOPResultCode.Success, null);

                UI_SelectFriendPopUp.Instance.Show(noLeaders, 2);
                Assert.Equal(2, UI_SelectFriendPopUp.Instance.GetComponentInChildren<RealHeroObject>().hero.levelData.level);
                UI_SelectFriendPopUp.Instance.Show(noLeaders, 10);

                Assert.Equal(4, hero.levelData.level);
                Assert.Equal(4, UI_SelectFriendPopUp.Instance.GetComponentInChildren<RealHeroObject>().hero.levelData.level);
            }
        }

        /// <summary>
        /// The search (SearchPlayer): a name that no player has is refused with the game's own
        /// PlayerNotFound and opens no detail; a player's name opens its detail, whose button
        /// follows how it stands to the player (a stranger to ask, one asking, a friend).
        /// </summary>
        [Theory]
        [InlineData("Nobody", null)]
        [InlineData("Carol", "FriendDetail_AddFriend")]
        [InlineData("Dave", "FriendList_DeclineFriend")]
        public void Search_AnUnknownNameIsNotFoundAndAPlayersNameOpensItsDetail(string name, string button)
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickFriend();
                Tap("searchName=" + name, () => true);
                Tap("UI_FriendListPopUp.onClickSearchButton", () => button == null ? Alert("PlayerNotFound")
                    : UI_FriendDetailPopUp.Instance.m_isShow && UI_FriendDetailPopUp.Instance.playerName.text == name);
                Assert.Equal(button != null, UI_FriendDetailPopUp.Instance.m_isShow);
                if (button != null)
                    Assert.Equal(button, UI_FriendDetailPopUp.Instance.addFriendButtonText.text);
            }
        }

        /// <summary>
        /// Job 10, the ranking boards (onClickRanking): the first board lists the players, ranked
        /// (GetLeaderBoard); the second board shows their arena values; the running event's board,
        /// once the events are fetched, lists them too (XOpGetLeaderBoard); a row's detail opens
        /// that player.
        /// </summary>
        [Fact]
        public void Ranking_TheBoardsListThePlayersAndARowOpensItsPlayer()
        {
            using (HallStart.ToHall(true))
            {
                System.Func<RankMember[]> rows = () => UI_RankingPanel.Instance.rankArea.GetComponentsInChildren<RankMember>(true);
                string[] players = { "Alice", "Bob", "Carol", "Dave", "Eve", "Frank" };
                Tap("UI_MainPagePanel.onClickActivity", () => Dorvimex.Game.XOperation.XOperationBaseManager.Instance.GetList.Count > 0);
                Tap("UI_MainPagePanel.onClickRanking", () => rows().Select(r => r.txtName.text).SequenceEqual(players));
                Tap("XOPLeaderBoardSItem#2.onClick", () => rows().Select(r => r.targetValue.text).SequenceEqual(new[] { "150", "60", "0", "300", "0", "100" }));
                Tap("UI_RankingPanel.onClick_Personal", () => UI_RankingPanel.Instance.rankArea.GetComponentsInChildren<RankMember>(true).Length == 6);
                Assert.Equal(players, rows().Select(r => r.txtName.text));
                Tap("RankMember#2.onClickDetail", () => UI_FriendDetailPopUp.Instance.m_isShow && UI_FriendDetailPopUp.Instance.playerName.text == "Alice");
            }
        }
    }
}
