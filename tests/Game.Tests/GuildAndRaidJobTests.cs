using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Tables;
using static Game.Tests.HallStart;

namespace Game.Tests
{
    /// <summary>
    /// The guild and raid-boss jobs played online as the Player plays them, against the world that
    /// the game-server stand-in holds (NewPlayer.csv's guild, guild member and raid-boss rows).
    /// </summary>
    [Collection("GameSingletons")]
    public class GuildAndRaidJobTests
    {
        static PlayerData Player { get { return DataManager.Instance.GetPlayerData; } }

        static PlayerPartialData Member(string name)
        {
            return Player.guildContainer.guildMemberList.Find(m => m.nickName == name);
        }

        static bool Alert(string message)
        {
            return Object.FindObjectsOfType<TextAlertObject>().Any(a => a.isOpen && a.message.Contains(message));
        }

        /// <summary>
        /// Job 12: the list shows the world's guilds, one is found by id (GetGuildByID, sent by the
        /// game's request) and by name (the search pop-up) and joined (RequestJoin). In a created
        /// guild an applicant is accepted and another declined, a member promoted (ChangeLevel),
        /// another kicked, and the master handed over (TransferGuildMaster); the new master's rank
        /// can then not be changed.
        /// </summary>
        [Fact]
        public void Guild_FindsAndJoinsASampleGuildAndManagesTheMembersOfACreatedOne()
        {
            using (HallStart.ToHall(true))
            {
                UI_MainPagePanel.Instance.onClickGuild();
                Assert.True(global::Player.Program.RunUntil(() => Object.FindObjectsOfType<GuildListItem>().Length == 2, 10));
                GuildContainer byId = null;
                new GetGuildByIDClientRequest(1002, null, response => byId = response.guildData).doSendRequest();
                Assert.True(global::Player.Program.RunUntil(() => byId != null, 10));
                Assert.Equal("Ravens", byId.guildData.guildName);

                Tap("UI_GuildCreateOrJoinPanel.OnSearchGuildButtonClick", () => UI_GuildSearchPopUp.Instance.m_isShow);
                Tap("guildIdInput=Ravens", () => true);
                Tap("UI_GuildSearchPopUp.ConfirmButton_OnClick", () => Object.FindObjectsOfType<GuildListItem>().Length == 1);
                Tap("UI_GuildPartialInfoSubPanel.OnGuildApplyButtonClick", () => UI_Guild_NewPanel.Instance.m_isShow && Member("Huginn") != null);
                Assert.Equal("Ravens", Player.guildContainer.guildData.guildName);
                Assert.Equal(GuildPositionType.Member, Player.guildContainer.selfData.guildPosition);

                Tap("UI_Guild_NewPanel.SwitchPanels(4)", () => true);
                Tap("UI_GuildSettingsPanel.OnExitButtonClick", () => UI_YesOrNoPopUp.Instance.m_isShow);
                Tap("UI_YesOrNoPopUp.Confirm_OnClick", () => UI_GuildCreateOrJoinPanel.Instance.m_isShow);
                Tap("UI_GuildCreateOrJoinPanel.OnCreateGuildButtonClick", () => UI_GuildCreatePopup.Instance.m_isShow);
                Tap("guildNameInput=Dragons", () => true);
                Tap("UI_GuildCreatePopup.ConfirmButton_OnClick", () => UI_Guild_NewPanel.Instance.m_isShow && Member("Sigrun") != null);
                Assert.Equal(GuildPositionType.Master, Player.guildContainer.selfData.guildPosition);

                Tap("UI_Guild_NewPanel.OnManagementButtonClick", () => UI_GuildManagementPopup.Instance.m_isShow);
                Tap("UI_GuildManagementPopup.OnJoinManageButtonClick", () => UI_GuildManageJoinPopup.Instance.m_isShow);
                Tap("GuildMember#1.onClickAllowJoin(true)", () => Member("Sigrun").guildPosition == GuildPositionType.Member);
                Tap("GuildMember#1.onClickAllowJoin(false)", () => Member("Tove") == null);
                Tap("UI_GuildManageJoinPopup.BlackBackground_OnClick", () => true);
                Tap("UI_GuildManagementPopup.BlackBackground_OnClick", () => true);

                Tap("UI_Guild_NewPanel.SwitchPanels(1)", () => UI_GuildMembersPanel.Instance.gameObject.activeSelf);
                Tap("GuildMember#2.onClickFullPlayer", () => UI_FriendDetailPopUp.Instance.m_isShow);
                Assert.Equal("Brand", UI_FriendDetailPopUp.Instance.playerName.text);
                Tap("UI_FriendDetailPopUp.onClick_ChangeRank", () => UI_YesOrNoPopUp.Instance.m_isShow);
                Tap("UI_YesOrNoPopUp.Confirm_OnClick", () => Member("Brand").guildPosition == GuildPositionType.Elder);
                Tap("UI_FriendDetailPopUp.BlackBackground_OnClick", () => true);
                Tap("GuildMember#3.onClickFullPlayer", () => UI_FriendDetailPopUp.Instance.m_isShow);
                Assert.Equal("Edda", UI_FriendDetailPopUp.Instance.playerName.text);
                Tap("UI_FriendDetailPopUp.onClickAddFriendButton", () => UI_YesOrNoPopUp.Instance.m_isShow);
                Tap("UI_YesOrNoPopUp.Confirm_OnClick", () => Member("Edda") == null);
                Tap("GuildMember#2.onClickFullPlayer", () => UI_FriendDetailPopUp.Instance.m_isShow);
                Tap("UI_FriendDetailPopUp.onClick_GiveMaster", () => UI_YesOrNoPopUp.Instance.m_isShow);
                Tap("UI_YesOrNoPopUp.Confirm_OnClick", () => Member("Brand").guildPosition == GuildPositionType.Master);
                Assert.Equal(GuildPositionType.Elder, Player.guildContainer.selfData.guildPosition);

                Tap("UI_FriendDetailPopUp.BlackBackground_OnClick", () => true);
                Tap("GuildMember#1.onClickFullPlayer", () => UI_FriendDetailPopUp.Instance.m_isShow);
                Tap("UI_FriendDetailPopUp.onClick_ChangeRank", () => Alert("NotAllowThisActionByGuildPosition"));
                Assert.Equal(GuildPositionType.Master, Member("Brand").guildPosition);
            }
        }

        /// <summary>
        /// The guild panel of a player in a guild (UI_GuildPanel_HasGuild) lists the members that the
        /// member list request (GetGuildMemebers) brings: the world's guild Wolves has two.
        /// </summary>
        [Fact]
        public void GuildPanelHasGuild_ListsTheMembersOfTheGuild()
        {
            using (HallStart.ToHall(true))
            {
                Player.guildContainer.guildData = new GuildDBEntity { guildKey = 1001 };
                var panel = (UI_GuildPanel_HasGuild)UI_MainUIManager.Instance.tryGetInstance(typeof(UI_GuildPanel_HasGuild));
                panel.Show(false);
                Assert.True(global::Player.Program.RunUntil(() => Player.guildContainer.guildData.guildName == "Wolves", 10));
                Assert.Equal(2, panel.memberGrid.GetComponentsInChildren<GuildMember>().Length);
            }
        }

        /// <summary>
        /// Job 18: the raid-boss list shows the world's boss that this player helped to kill, and
        /// its reward (GetRaidBossReward) gives the activity's items for the boss's level, once.
        /// </summary>
        [Fact]
        public void RaidBoss_ListsTheBossAndItsRewardIsGivenOnce()
        {
            using (HallStart.ToHall(true))
            {
                int gold = Player.getGoldValue();
                UI_MainPagePanel.Instance.onClickRaidBoss();
                Assert.True(global::Player.Program.RunUntil(() => Object.FindObjectsOfType<RaidBoss_SItem>().Length == 1, 10));
                Assert.Equal("Freya", Object.FindObjectOfType<RaidBoss_SItem>().ownerNameText.text);

                Tap("RaidBoss_SItem.GoToButton_OnClick", () => UI_GetItemPopUp.Instance.m_isShow);
                Assert.Equal(gold + 500, Player.getGoldValue());
                Tap("RaidBoss_SItem.GoToButton_OnClick", () => true);
                Assert.Equal(gold + 500, Player.getGoldValue());
            }
        }
    }

    /// <summary>The rules that the guild and raid-boss actions rest on, over the game's own code.</summary>
    [Collection("PlayerData tables")]
    public class GuildAndRaidRuleTests
    {
        /// <summary>
        /// A guild button is shown only when neither the viewer's own position nor the target's
        /// is disallowed (an Elder may not hand over the master; no one changes a Master's rank).
        /// </summary>
        [Theory]
        [InlineData(GuildPositionType.Master, GuildPositionType.Member, true)]
        [InlineData(GuildPositionType.Elder, GuildPositionType.Member, false)]
        [InlineData(GuildPositionType.Master, GuildPositionType.Master, false)]
        public void GuildCheck_ShowsAButtonOnlyWhereNeitherPositionIsDisallowed(GuildPositionType own, GuildPositionType other, bool shown)
        {
            UI_GuildCheck check = new GameObject("button").AddComponent<UI_GuildCheck>();
            check.yourDisallowPos.Add(GuildPositionType.Elder);
            check.otherDisallowPos.Add(GuildPositionType.Master);

            check.checkAvalible(own, other);

            Assert.Equal(shown, check.gameObject.activeSelf);
        }

        [Fact]
        public void GuildCheck_DisablesTheButtonInsteadWhenSoSet()
        {
            UI_GuildCheck check = new GameObject("button").AddComponent<UI_GuildCheck>();
            Button button = check.gameObject.AddComponent<Button>();
            check.disableType = UI_GuildCheck.DisableType.DisableButton;
            check.yourDisallowPos.Add(GuildPositionType.Member);

            check.checkAvalible(GuildPositionType.Member, GuildPositionType.Elder);

            Assert.False(button.interactable);
            Assert.True(check.gameObject.activeSelf);
        }

        /// <summary>An answer's guild replaces only the parts that it names (an accept names the member list).</summary>
        [Fact]
        public void GuildContainer_AbsorbsOnlyTheNamedParts()
        {
            GuildContainer own = new GuildContainer { guildData = new GuildDBEntity { guildName = "Dragons" } };
            own.selfData.guildPosition = GuildPositionType.Master;
            GuildContainer answer = new GuildContainer { guildMemberList = new List<PlayerPartialData> { new PlayerPartialData { nickName = "Sigrun" } } };
            answer.dataTypeSet.Add(GuildDataType.guildMemberList);

            own.absorbNewData(answer);

            Assert.Equal("Sigrun", own.guildMemberList.Single().nickName);
            Assert.Equal("Dragons", own.guildData.guildName);
            Assert.Equal(GuildPositionType.Master, own.selfData.guildPosition);
        }

        /// <summary>
        /// Raid boss "R" (level 1, 100 life: its stage's one wave of monster 1, type 0, count 0)
        /// gives 50 gold to an attacker of at least 10 % of its life, and its owner 5 diamonds.
        /// </summary>
        static RaidBossDBEntity Boss(PlayerData pd, bool owned, long damage)
        {
            Table<RaidBossActivityExcelEntity, string>(new RaidBossActivityExcelEntity
            {
                id = "R", stageId = "Normal_1_1", minRewardDamage = 10, bossLevelStep = 1,
                rewardItemList = new List<StringList> { new StringList { List = new List<string> { "1", "1", "50" } } },
                ownerRewardItemList = new List<StringList> { new StringList { List = new List<string> { "1", "2", "5" } } },
            });
            Stream<CampaignStageExcelEntity, string>(new CampaignStageExcelEntity { chapterId = "Normal_1", stageId = 1, stageWaveIdList = new List<int> { 1 } });
            Table<StageWaveExcelEntity, int>(new StageWaveExcelEntity { id = 1, stageWaveData = new List<StageWaveEntry> { new StageWaveEntry { id = 1 } } });
            Table<MonsterLevelExcelEntity, int>(new MonsterLevelExcelEntity { level = 0, monsterLevelCoeff = 1, hpCoeff = 1 });
            MonsterTypeExcelEntity type = new MonsterTypeExcelEntity { id = 0 };
            type.monsterTypeAttributeBase[AttributeType.Life] = 100;
            Table<MonsterTypeExcelEntity, int>(type);
            MonsterCountExcelEntity count = new MonsterCountExcelEntity { count = 0 };
            count.monsterCountCoeff[AttributeType.Life] = 1;
            Table<MonsterCountExcelEntity, int>(count);
            RaidBossDBEntity boss = new RaidBossDBEntity { activityId = "R", level = 1, playerKey = owned ? pd.playerDBEntity.playerKey : 99,
                state = RaidBossDBEntity.RaidBossState.Dead, damage = 100 };
            boss.recordList.Add(new RaidBossRecordDBEntity { attackerKey = pd.playerDBEntity.playerKey, damage = damage, isAbleToGetReward = true });
            return boss;
        }

        /// <summary>
        /// The reward by the damage dealt: enough gives the reward (and the owner's reward to the
        /// owner); too little gives the owner only the owner's reward and a non-owner nothing.
        /// </summary>
        [Theory]
        [InlineData(false, 10, GameOPResultCode.Success, 50, 0)]
        [InlineData(false, 9, GameOPResultCode.RaidBossDamageNotEnough, 0, 0)]
        [InlineData(true, 10, GameOPResultCode.Success, 50, 5)]
        [InlineData(true, 9, GameOPResultCode.Success, 0, 5)]
        public void RaidBossReward_GivesByTheDamageAndOwner(bool owned, long damage, GameOPResultCode result, int gold, int diamonds)
        {
            PlayerData pd = CampaignWorld.NewPlayer();
            GetRaidBossRewardGOP gop = new GetRaidBossRewardGOP(Boss(pd, owned, damage));

            Assert.Equal(result, gop.execute(pd));

            Assert.Equal(gold, pd.getItemQuantity(CampaignWorld.Gold));
            Assert.Equal(diamonds, pd.getItemQuantity(CampaignWorld.Diamond));
        }

        [Fact]
        public void RaidBossReward_IsRefusedOnceTaken()
        {
            PlayerData pd = CampaignWorld.NewPlayer();
            RaidBossDBEntity boss = Boss(pd, false, 10);
            new GetRaidBossRewardGOP(boss).execute(pd);

            Assert.False(boss.isAbleToGetReward(pd.playerDBEntity.playerKey));
            Assert.Equal(GameOPResultCode.RaidBossHasRewarded, new GetRaidBossRewardGOP(boss).execute(pd));
            Assert.Equal(50, pd.getItemQuantity(CampaignWorld.Gold));
        }
    }
}
