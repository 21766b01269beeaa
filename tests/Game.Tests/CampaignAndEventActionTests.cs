/*
 * Exercises the game operations that finish missions, check, enter and sweep campaign stages, and
 * run a live-event item exchange, against an offline PlayerData whose static data tables are
 * rebuilt for each test. CampaignWorld builds that world. NewPlayer must run first, because it
 * sets the data factory, registers the managers and fills the base tables; Missions, Campaign or
 * Exchange then add their own tables on top. Each test executes one GOP against the player, checks
 * the returned result code, and then checks the balances, quotas, records and exp it changed.
 * Refusal cases assert that every balance they check is what it was before the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Xunit;
using static Game.Tests.Tables;

namespace Game.Tests
{
    /// <summary>
    /// An offline PlayerData built as DataManager.fakeDataInitialize builds it, over tables filled
    /// here (the tables are static, so every test refills them). Player level 1 at 0 exp, level 2
    /// at 100; VIP 0 at 0 diamonds bought, VIP 1 at 100.
    /// </summary>
    static class CampaignWorld
    {
        /// <summary>
        /// Gold, Diamond, Star and Ticket equal the ids NewPlayer writes into ITEM_GOLD_ID,
        /// ITEM_DIAMOND_ID, ITEM_STAR_ID and ITEM_SWEEP_TICKET_ID. Key has no param; it is the
        /// plain consumable that stage 2 and exchange 70 charge. HeroA and HeroB are hero ids, used
        /// both in the hero table and as team keys.
        /// </summary>
        public const int Gold = 1, Diamond = 2, Star = 3, Ticket = 4, Key = 5, HeroA = 10, HeroB = 11;



        /// <summary>
        /// Short builder for one param-table row, used for the base params and for the extra params
        /// a test passes to NewPlayer.
        /// </summary>
        public static ParamExcelEntity P(string id, string value)
        {
            return new ParamExcelEntity { paramId = id, paramValue = value };
        }

        /// <summary>
        /// Reads the arguments as id, quantity pairs, so Items(Gold, 100) gives one entry of 100
        /// gold and Items() gives an empty list. The count must be even: with an odd count, the
        /// last id's quantity index falls past the end and throws.
        /// </summary>
        public static List<ItemDBEntity> Items(params int[] idQuantity)
        {
            var list = new List<ItemDBEntity>();
            for (int i = 0; i < idQuantity.Length; i += 2)
                list.Add(new ItemDBEntity(idQuantity[i], idQuantity[i + 1]));
            return list;
        }

        /// <summary>
        /// Rebuilds the shared world for one test and returns a fresh player at level 1 with 0 exp.
        /// The factory instance is set before anything else, so the managers and the PlayerData
        /// below are made through ClientDataFactory.
        /// </summary>
        public static PlayerData NewPlayer(params ParamExcelEntity[] extraParams)
        {
            DataFactoryBase.setInstance(new ClientDataFactory());
            // Managers with their own static Instance register on first touch; touch them before
            // the shared DataWithIDManager instance is used, or they would replace the filled one.
            GC.KeepAlive(new object[] { VIPExcelManager.Instance, PlayerLevelExcelManager.Instance,
                LevelConstraintExcelManager.Instance, XOperationBaseManager.Instance, MissionExcelManager.Instance,
                CampaignStageExcelManager.Instance, CampaignChapterExcelManager.Instance, CampaignEpisodeExcelManager.Instance,
                HeroExcelManager.Instance, HeroLevelExcelManager.Instance });
            // Base params every test needs: the item ids matching the constants above, and 300
            // seconds to recover one energy point.
            var param = new List<ParamExcelEntity> {
                P("ITEM_GOLD_ID", "1"), P("ITEM_DIAMOND_ID", "2"), P("ITEM_STAR_ID", "3"), P("ITEM_SWEEP_TICKET_ID", "4"),
                P("SECONDS_TO_RECOVERY_ONE_ENERGY", "300"),
            };
            // Extra params are appended after the base ones, which is why campaign tests pass
            // CampaignParams here rather than Campaign adding them.
            param.AddRange(extraParams);
            Table<ParamExcelEntity, string>(param.ToArray());
            // The level-constraint and live-operation tables start empty; CloseSubSystem and
            // Exchange fill them only for the tests that need them.
            Table<LevelConstraintExcelEntity, string>();
            Table<XOperationBase, int>();
            // Level 2 starts at 100 total exp, so a player at 0 exp stays level 1. That keeps the
            // level-2 mission and stage 3 out of reach, and 60 exp from a sweep is still short of
            // level 2.
            Table<PlayerLevelExcelEntity, int>(
                new PlayerLevelExcelEntity { level = 1, totalExp = 0, maximumEnergy = 50, maximumHeroLevel = 5 },
                new PlayerLevelExcelEntity { level = 2, totalExp = 100, maximumEnergy = 60, maximumHeroLevel = 5 });
            // The VIP 0 row is edited in place by Campaign and by the sweep refusal test; the next
            // NewPlayer builds fresh rows.
            Table<VIPExcelEntity, int>(
                new VIPExcelEntity { level = 0, totalDiamond = 0 },
                new VIPExcelEntity { level = 1, totalDiamond = 100 });
            // Only the items listed here are known: three currencies and two consumables. Ticket
            // is what a sweep spends per run, and Key is what stage 2 and exchange 70 charge.
            Table<ItemExcelEntity, int>(
                new ItemExcelEntity { id = Gold, itemType = ItemType.Currency },
                new ItemExcelEntity { id = Diamond, itemType = ItemType.Currency },
                new ItemExcelEntity { id = Star, itemType = ItemType.Currency },
                new ItemExcelEntity { id = Ticket, itemType = ItemType.PlayerConsumable },
                new ItemExcelEntity { id = Key, itemType = ItemType.PlayerConsumable });

            var pd = new PlayerData();
            // Starts the energy clock at the player's synchronized now; a test then sets
            // currentEnergy directly, and the energy asserts compare to one decimal place.
            pd.playerDBEntity.energyTime = pd.synchronizedNowTime;
            return pd;
        }

        public static void Give(PlayerData pd, int itemId, int quantity)
        {
            // Grants through the same GainItemGOP the game runs, so the quantities show up in
            // getItemQuantity, getGoldValue and getDiamondValue.
            new GainItemGOP(itemId, quantity).execute(pd);
        }

        public static void CloseSubSystem(string name, int levelRequire)
        {
            // Despite the name, this writes an enabled constraint that opens the named subsystem
            // at levelRequire. With the player at level 1, a levelRequire of 2 keeps the subsystem
            // shut.
            Table<LevelConstraintExcelEntity, string>(new LevelConstraintExcelEntity
            {
                id = name, levelRequire = levelRequire, enableMode = SubSystemEnableType.Enable,
            });
        }

        // ---- missions ----

        public const int DailyMission = 1, FollowUp = 2, DailyCounter = 3, LevelTwo = 4, VipOne = 5, AfterFollowUp = 6;

        /// <summary>
        /// Mission 1 (daily, always met) gives 100 gold and the token 5 diamonds; 2 follows 1; 3
        /// counts finished daily missions (needs 1); 4 needs level 2; 5 needs VIP 1; 6 follows 2.
        /// </summary>
        public static void Missions()
        {
            // Missions without a previous, level or vip argument keep the builder's 0 for it.
            // Mission 3 is the only one counting progress, and with the builder's requireCount of
            // 1, one finished daily mission completes it.
            Stream<MissionExcelEntity, int>(
                Mission(DailyMission, MissionType.Daily, MissionRequireType.True, bonus: Items(Gold, 100), token: Items(Diamond, 5)),
                Mission(FollowUp, MissionType.Normal, MissionRequireType.True, previous: DailyMission),
                Mission(DailyCounter, MissionType.Normal, MissionRequireType.FinishDailyMissionCount),
                Mission(LevelTwo, MissionType.Normal, MissionRequireType.True, level: 2),
                Mission(VipOne, MissionType.Normal, MissionRequireType.True, vip: 1),
                Mission(AfterFollowUp, MissionType.Normal, MissionRequireType.True, previous: FollowUp));
        }

        // ---- campaign ----

        public const string S1 = "Normal_1_1", S2 = "Normal_1_2", S3 = "Normal_1_3";

        /// <summary>
        /// Campaign-only params: a team holds 2 heroes, a stage needs 3 stars before it can be
        /// swept, and a diamond sweep costs 5 diamonds, which the refusal test's 4 diamonds cannot
        /// pay.
        /// </summary>
        public static readonly ParamExcelEntity[] CampaignParams = {
            P("PLAYER_FUNCTION_REFRESH_RULE", "reset:OneTime:2000-01-01 00-00-00:0-0-0-0"),
            P("HEROES_PER_TEAM", "2"), P("ALLOW_STAR_OF_SWEEP_CAMPAIGN_STAGE", "3"), P("DIAMOND_SWEEP_PRICE", "5"),
        };

        /// <summary>
        /// Chapter 1 of episode Normal (always open, 3 plays per replay-limited stage). Stage 1: story,
        /// not replayable, no sweep, 6+4 energy. Stage 2: after stage 1, 3 plays, 5+5 energy, one key
        /// to enter and one to win, 30 exp, sweepable. Stage 3: no limit, needs level 2.
        /// </summary>
        public static void Campaign(PlayerData pd, int stars1 = 0, int stars2 = 0)
        {
            // Edits the VIP 0 row NewPlayer loaded, so Campaign must run after NewPlayer. The
            // refusal case of 11 runs exceeds this limit of 10.
            VIPExcelManager.Instance.GetDataByID(0).multipleSweepTimes = 10;
            Table<HeroExcelEntity, int>(new HeroExcelEntity { id = HeroA, isOpen = true }, new HeroExcelEntity { id = HeroB, isOpen = true });
            Table<CampaignEpisodeExcelEntity, string>(new CampaignEpisodeExcelEntity
            {
                episodeId = "Normal", unlock = new Dictionary<CampaignCondition, List<string>>(),
            });
            // maximumQuota 3 is the quota a never-played replay-limited stage starts with, as the
            // stage check reports for S2.
            Stream<CampaignChapterExcelEntity, string>(new CampaignChapterExcelEntity
            {
                episodeId = "Normal", chapterId = 1, maximumQuota = 3, strAvalibleTime = "",
            });
            // Stage ids are chapterId, an underscore and stageId, so these three are S1, S2 and
            // S3. Stage 1 unlocks at level 1, stage 2 on progress at S1, and stage 3 at level 2.
            // The last argument is isAllowToSweep, so only stages 2 and 3 can be swept.
            Stream<CampaignStageExcelEntity, string>(
                Stage(1, CampaignReplayAbleType.CannotReplay, new KeyValuePair<CampaignCondition, string>(CampaignCondition.Level, "1"), 6, 4, Items(), Items(), 10, false),
                Stage(2, CampaignReplayAbleType.ByStage, new KeyValuePair<CampaignCondition, string>(CampaignCondition.Progress, S1),
                    5, 5, Items(Key, 1), Items(Key, 1), 30, true),
                Stage(3, CampaignReplayAbleType.NoLimit, new KeyValuePair<CampaignCondition, string>(CampaignCondition.Level, "2"),
                    1, 1, Items(), Items(), 1, true));
            // Stars mark a stage as cleared: one or more on S1 makes S2 current. A value of 0
            // skips the write entirely rather than storing zero stars.
            if (stars1 > 0) pd.starContainer.getData(S1, pd).star = stars1;
            if (stars2 > 0) pd.starContainer.getData(S2, pd).star = stars2;
        }

        /// <summary>Every stage has an unlock condition: an empty one is loaded as null.</summary>
        static CampaignStageExcelEntity Stage(int id, CampaignReplayAbleType replay, KeyValuePair<CampaignCondition, string> unlock,
            int enteringEnergy, int victoryEnergy, List<ItemDBEntity> enteringItem, List<ItemDBEntity> victoryItem, int exp, bool sweep)
        {
            // Every stage sits in chapter Normal_1 with no hero-property requirement. Entering and
            // victory costs are kept apart because entry charges only the entering part, while
            // each sweep run charges both (see the enter and sweep tests).
            var stage = new CampaignStageExcelEntity
            {
                chapterId = "Normal_1", stageId = id, campaignReplayAbleType = replay, strRequireHeroProperties = "",
                unlock = new Dictionary<CampaignCondition, List<string>>(),
                enteringEnergy = enteringEnergy, victoryEnergy = victoryEnergy, enteringItem = enteringItem, victoryItem = victoryItem,
                playerExp = exp, isAllowToSweep = sweep,
            };
            // Exactly one unlock condition per stage, stored as a one-element list under its kind.
            stage.unlock.Add(unlock.Key, new List<string> { unlock.Value });
            return stage;
        }

        public static HeroTeamDBEntity Team(params int[] heroIds)
        {
            // Builds an unsaved team whose heroList is keyed by hero id, each entry with fresh
            // fight data. Passing no ids gives an empty team, which setHeroTeam refuses.
            var team = new HeroTeamDBEntity();
            foreach (int id in heroIds)
                team.heroList.Add(id, new SingleHeroFightData(id));
            return team;
        }

        // ---- live events ----

        /// <summary>
        /// Event 7 (item exchange, running) offers exchange 70: two keys for 100 gold, three times.
        /// </summary>
        public static void Exchange(bool enabled = true)
        {
            // Event 7 is the only live operation. With enabled false it still exists but is
            // refused as not working; its time judger strings are empty.
            Table<XOperationBase, int>(new XOperationBase
            {
                key = 7, opeationType = XOpeartionType.ItemExchange, isEnable = enabled, strWorkingTimeJudger = "", strDisplayTimeJudger = "",
            });
            // Exchange 70 belongs to event 7 through xOp_key. The pay and gain strings are per
            // exchange, so a count of n charges and grants them n times over.
            Stream<XOperation_Exchange, int>(new XOperation_Exchange
            {
                key = 70, xOp_key = 7, strPayItems = "5:2", strGainItems = "1:100", allowTimes = 3,
            });
        }

        static MissionExcelEntity Mission(int id, MissionType type, MissionRequireType require, int previous = 0,
            int level = 0, int vip = 0, List<ItemDBEntity> bonus = null, List<ItemDBEntity> token = null)
        {
            // requireCount is always 1 and requireParams is empty. Missing bonus or token lists
            // become empty lists, so finishing such a mission pays nothing.
            return new MissionExcelEntity
            {
                id = id, missionType = type, missionRequireType = require, requireCount = 1, requirePreviousMission = previous,
                requireLevel = level, requireVIP = vip, requireParams = new List<string>(),
                bonusItemList = bonus ?? new List<ItemDBEntity>(), bonusTokenList = token ?? new List<ItemDBEntity>(),
            };
        }
    }

    /// <summary>
    /// xUnit runs the tests of one named collection one at a time, which the shared static tables
    /// require.
    /// </summary>
    [Collection("PlayerData tables")]
    public class CampaignAndEventActionTests
    {
        // ---- finish mission ----

        [Fact]
        public void FinishMission_GrantsBonusAndTokenOpensTheFollowUpAndCountsTheDailyMission()
        {
            var pd = CampaignWorld.NewPlayer();
            // Missions must come after NewPlayer, which sets the factory and touches
            // MissionExcelManager first.
            CampaignWorld.Missions();

            var gop = new FinishMissionGOP(CampaignWorld.DailyMission);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            // Records exist only for missions already reached. FollowUp has one because its
            // predecessor is done; AfterFollowUp has none because FollowUp is not finished.
            var records = pd.missionController.recordTable;
            Assert.True(records[CampaignWorld.DailyMission].isFinished);
            // The player starts with nothing, so both balances equal what this one finish paid.
            Assert.Equal(100, pd.getGoldValue());
            Assert.Equal(5, pd.getDiamondValue());
            // the finished mission opens the one that follows it, and counts toward mission 3
            Assert.False(records[CampaignWorld.FollowUp].isFinished);
            Assert.Equal(1, records[CampaignWorld.DailyCounter].progressCount);
            Assert.False(records.ContainsKey(CampaignWorld.AfterFollowUp));
            // The history count is a float, hence 1f.
            Assert.Equal(1f, pd.missionController.getHistoryCount(PlayerHistroyType.FinishDailyMission));
        }

        [Theory]
        [InlineData(99, 0, GameOPResultCode.ThisMissionIsNotExist)]
        [InlineData(CampaignWorld.DailyMission, 0, GameOPResultCode.ThisMissionIsFinished)]
        [InlineData(CampaignWorld.AfterFollowUp, 0, GameOPResultCode.YouDoNotReachThisMissionYet)]
        [InlineData(CampaignWorld.LevelTwo, 0, GameOPResultCode.PlayerLevelIsNotEnough)]
        [InlineData(CampaignWorld.VipOne, 0, GameOPResultCode.YouDoNotReachVIPLevel)]
        // no daily mission finished yet: 0 of 1
        [InlineData(CampaignWorld.DailyCounter, 0, GameOPResultCode.ThisMissionIsNotFinishYet)]
        // the mission page opens at level 2
        [InlineData(CampaignWorld.FollowUp, 2, GameOPResultCode.PlayerLevelIsNotEnough)]
        public void FinishMission_RefusalGrantsNothing(int missionId, int pageLevel, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer();
            CampaignWorld.Missions();
            // Marks mission 1 finished beforehand, so the same call that succeeds in the test
            // above is refused as already finished.
            if (missionId == CampaignWorld.DailyMission)
            {
                pd.missionController.createNewRecord(MissionExcelManager.Instance.GetDataByID(missionId), pd).isFinished = true;
            }
            // Finishing mission 1 first makes FollowUp reachable. The only obstacle left is then
            // the mission page, opened at pageLevel 2 while the player is level 1.
            if (missionId == CampaignWorld.FollowUp)
            {
                pd.missionController.createNewRecord(MissionExcelManager.Instance.GetDataByID(CampaignWorld.DailyMission), pd).isFinished = true;
                CampaignWorld.CloseSubSystem(SubSystemType.MissionPage.ToString(), pageLevel);
            }

            var gop = new FinishMissionGOP(missionId);
            Assert.Equal(expected, gop.execute(pd));

            Assert.Equal(0, pd.getGoldValue());
            Assert.Equal(0, pd.getDiamondValue());
            // Mission 1's record was finished by the setup, so it is skipped; a mission with no
            // record was never opened and has nothing to check.
            if (missionId != CampaignWorld.DailyMission && pd.missionController.recordTable.ContainsKey(missionId))
                Assert.False(pd.missionController.recordTable[missionId].isFinished);
        }

        // ---- campaign stage: check ----

        [Fact]
        public void CheckCampaignStage_TheStageAfterTheLastClearedIsCurrentWithItsFullQuota()
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd, stars1: 2);

            // With stars1 at 2, stage 1 counts as cleared, so S2 is current. Its quota is still
            // the chapter's full 3 because it was never played.
            var gop = new CheckCampaignStageGOP(CampaignWorld.S2);
            Assert.Equal(GameOPResultCode.SuccessAndIsCurrentStage, gop.execute(pd));
            Assert.Equal(3, gop.quotaData.quota);
        }

        [Theory]
        // a cleared stage may be played again
        [InlineData(CampaignWorld.S1, 1, false, GameOPResultCode.Success)]
        // stage 2 opens only once stage 1 is cleared
        [InlineData(CampaignWorld.S2, 0, false, GameOPResultCode.NotReachThisCampaignStage)]
        [InlineData(CampaignWorld.S3, 1, false, GameOPResultCode.CampaignLevelIsNotEnough)]
        [InlineData("Normal_1_9", 1, false, GameOPResultCode.CampaignNotFound)]
        // the campaign opens at level 2
        [InlineData(CampaignWorld.S1, 1, true, GameOPResultCode.PlayerLevelIsNotEnough)]
        public void CheckCampaignStage_ReportsWhyAStageCannotBeEntered(string stageId, int stars1, bool campaignClosed, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd, stars1: stars1);
            // Opening the normal campaign at level 2 refuses even the cleared S1 for a level-1
            // player, which would otherwise pass.
            if (campaignClosed) CampaignWorld.CloseSubSystem(SubSystemType.CampaignNormal.ToString(), 2);

            Assert.Equal(expected, new CheckCampaignStageGOP(stageId).execute(pd));
        }

        [Fact]
        public void CampaignStageTable_AStageSentAgainReplacesItsEntryInTheChapterIndex()
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd);
            // Both entities resolve to id Extra_1_1. The later one in the list must win both in
            // the id lookup and in the chapter index keyed by stageId.
            var first = new CampaignStageExcelEntity { chapterId = "Extra_1", stageId = 1 };
            var again = new CampaignStageExcelEntity { chapterId = "Extra_1", stageId = 1 };

            CampaignStageExcelManager.Instance.absorbAllData(new List<CampaignStageExcelEntity> { first, again });

            Assert.Same(again, CampaignStageExcelManager.Instance.GetDataByID("Extra_1_1"));
            Assert.Same(again, CampaignStageExcelManager.Instance.getStagesInOneChapter("Extra_1")[1]);
        }

        [Fact]
        public void CampaignStage_StagesSharingAWaveEachKeepTheirOwnMonsterLevel()
        {
            // Needs only the wave table, so it skips NewPlayer. Both stages share wave 1 with
            // levelOffset 2, giving 10 + 2 = 12 and 30 + 2 = 32. Reading high again after low
            // shows that building low's wave did not overwrite the shared entry.
            Table<StageWaveExcelEntity, int>(new StageWaveExcelEntity { id = 1, stageWaveData = new List<StageWaveEntry> { new StageWaveEntry { levelOffset = 2 } } });
            var low = new CampaignStageExcelEntity { stageWaveIdList = new List<int> { 1 }, baseMonsterLevel = 10 };
            var high = new CampaignStageExcelEntity { stageWaveIdList = new List<int> { 1 }, baseMonsterLevel = 30 };

            Assert.Equal(32, high.stageWaveList[0].stageWaveData[0].realLevel);
            Assert.Equal(12, low.stageWaveList[0].stageWaveData[0].realLevel);
            Assert.Equal(32, high.stageWaveList[0].stageWaveData[0].realLevel);
        }

        // ---- set hero team (as SetHeroTeam_ClientRequest saves it) ----

        [Fact]
        public void SetHeroTeam_CopiesTheHeroesIntoTheStoredSlotWithoutTheFriend()
        {
            var pd = CampaignWorld.NewPlayer();
            var team = CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB);
            team.heroTeamName = "A";
            // The friend's hero rides in mercenaryData, which the stored copy must not carry.
            team.mercenaryData = new Dorvimex.Core.DataStructures.DorvimexTuple<PlayerPartialData, HeroDBEntity, SingleHeroFightData>(
                null, null, new SingleHeroFightData(CampaignWorld.HeroA));

            Assert.True(pd.setHeroTeam(HeroTeamType.ArenaDefence, team, 1));
            // Removing HeroB from the caller's team after saving shows that the stored slot holds
            // its own hero list.
            team.heroList.Remove(CampaignWorld.HeroB);

            Assert.True(pd.getHeroTeam(out HeroTeamDBEntity stored, HeroTeamType.ArenaDefence, 1));
            Assert.NotSame(team, stored);
            Assert.Equal(new[] { CampaignWorld.HeroA, CampaignWorld.HeroB }, stored.heroList.Keys);
            Assert.Equal("A", stored.heroTeamName);
            Assert.Null(stored.mercenaryData);
            Assert.Equal(HeroTeamType.ArenaDefence, stored.heroTeamType);
            Assert.Equal(1, stored.heroTeamIndex);
        }

        [Fact]
        public void SetHeroTeam_AnEmptyTeamLeavesTheSavedOne()
        {
            var pd = CampaignWorld.NewPlayer();
            pd.setHeroTeam(HeroTeamType.CampaignNormal, CampaignWorld.Team(CampaignWorld.HeroA));

            // An empty team returns false, and the slot keeps HeroA from the first save.
            Assert.False(pd.setHeroTeam(HeroTeamType.CampaignNormal, CampaignWorld.Team()));

            pd.getHeroTeam(out HeroTeamDBEntity stored, HeroTeamType.CampaignNormal);
            Assert.Equal(new[] { CampaignWorld.HeroA }, stored.heroList.Keys);
        }

        // ---- live event: item exchange ----

        [Fact]
        public void XOpExchange_PaysPerExchangeGivesPerExchangeAndCountsThem()
        {
            var pd = CampaignWorld.NewPlayer();
            CampaignWorld.Exchange();
            CampaignWorld.Give(pd, CampaignWorld.Key, 5);

            // Five keys pay for two exchanges of two keys each, leaving 1, and the exchange gives
            // 2 × 100 = 200 gold. The record for exchange 70 counts exchanges, not keys.
            Assert.Equal(GameOPResultCode.Success, new XOpExchangeGOP(7, 70, 2).execute(pd));

            Assert.Equal(1, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(200, pd.getGoldValue());
            Assert.Equal(2, pd.exchangeRecordTable[70].currentCount);
        }

        /// <summary>
        /// Each case trips one check: a negative count is a system error, event 8 and exchange 71
        /// do not exist, and a disabled event is not working.
        /// </summary>
        [Theory]
        [InlineData(7, 70, -1, true, 0, GameOPResultCode.SystemError)]
        [InlineData(8, 70, 1, true, 0, GameOPResultCode.XOperationNotFound)]
        [InlineData(7, 70, 1, false, 0, GameOPResultCode.XOperationIsNotWorking)]
        [InlineData(7, 71, 1, true, 0, GameOPResultCode.XOperationExchange_NotFound)]
        // two of the three exchanges are used
        [InlineData(7, 70, 2, true, 2, GameOPResultCode.XOperationExchange_ExceedBuyableTimes)]
        // three exchanges need six keys
        [InlineData(7, 70, 3, true, 0, GameOPResultCode.NoSufficentItems)]
        public void XOpExchange_RefusalTakesAndGivesNothing(int xop, int exchangeKey, int count, bool enabled, int used, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer();
            CampaignWorld.Exchange(enabled);
            CampaignWorld.Give(pd, CampaignWorld.Key, 5);
            // Marks exchanges as already used on the record for exchange 70. With 2 of the 3 used,
            // a count of 2 would make 4 and is refused.
            if (used > 0) DataFactoryBase.Instance.createXOperationExchangeRecord(pd, 70).currentCount = used;

            Assert.Equal(expected, new XOpExchangeGOP(xop, exchangeKey, count).execute(pd));

            // Every refusal leaves the five keys given above and zero gold.
            Assert.Equal(5, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(0, pd.getGoldValue());
        }

        // ---- campaign stage: enter (as EnterCampaignStage_ClientRequest runs it) ----

        [Fact]
        public void EnterCampaignStage_SpendsTheEnteringEnergyAndItemsOnly()
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            // Three stars on S1 clear stage 1, so S2 is current and can be entered.
            CampaignWorld.Campaign(pd, stars1: 3);
            pd.playerDBEntity.currentEnergy = 20;
            CampaignWorld.Give(pd, CampaignWorld.Key, 3);
            var fight = new Dorvimex.Game.IngameData.NormalFightData(CampaignWorld.S2)
            {
                playerHeroTeam = CampaignWorld.Team(CampaignWorld.HeroA, CampaignWorld.HeroB),
            };

            // Entry takes stage 2's 5 entering energy (20 → 15) and its one entering key (3 → 2).
            // The victory energy and key are not charged, even though the last argument matches
            // the refusal test's ignoreEnergy flag set to true.
            Assert.Equal(GameOPResultCode.Success, new EnterCampaignStageGOP(fight, false, true).execute(pd));

            Assert.Equal(15, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(2, pd.getItemQuantity(CampaignWorld.Key));
            // the play is counted on victory, not on entry
            Assert.Equal(3, pd.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID(CampaignWorld.S2), pd).quota);
        }

        [Theory]
        [InlineData(CampaignWorld.S2, 0, 3, 20, true, GameOPResultCode.NoHeroSelected)]
        [InlineData(CampaignWorld.S2, 1, 3, 20, true, GameOPResultCode.HeroPerTeamNotMatched)]
        // a story stage is entered only while it is the current one
        [InlineData(CampaignWorld.S1, 2, 3, 20, true, GameOPResultCode.ThisStageIsNotReplayAble)]
        [InlineData(CampaignWorld.S2, 2, 0, 20, true, GameOPResultCode.ThisStageHasNoQuotaToPlayable)]
        // the stage panel's check (energy counted) asks for the entering and the victory energy
        [InlineData(CampaignWorld.S2, 2, 3, 8, false, GameOPResultCode.EnergyIsNotEnough)]
        public void EnterCampaignStage_RefusalSpendsNothing(string stageId, int heroes, int quota, int energy, bool ignoreEnergy, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd, stars1: 3);
            pd.playerDBEntity.currentEnergy = energy;
            CampaignWorld.Give(pd, CampaignWorld.Key, 3);
            // Sets S2's quota directly on its container entry; a quota of 0 refuses entry.
            pd.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID(CampaignWorld.S2), pd).quota = quota;
            // The range slice keeps the first heroes ids: 0 gives an empty team, 1 gives HeroA
            // alone, and 2 gives both, checked against HEROES_PER_TEAM of 2.
            var team = CampaignWorld.Team(new[] { CampaignWorld.HeroA, CampaignWorld.HeroB }[..heroes]);

            Assert.Equal(expected, new EnterCampaignStageGOP(stageId, team, false, ignoreEnergy).execute(pd));

            // In the energy case, 8 covers the 5 entering energy but is below 5 + 5 = 10, so
            // nothing is spent.
            Assert.Equal(energy, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(3, pd.getItemQuantity(CampaignWorld.Key));
        }

        // ---- campaign stage: sweep (as the stage panel runs it on the server's answer) ----

        [Fact]
        public void SweepCampaignStage_ChargesEveryRunInFullAndGivesTheExp()
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd, stars1: 3, stars2: 3);
            pd.playerDBEntity.currentEnergy = 25;
            CampaignWorld.Give(pd, CampaignWorld.Key, 5);
            CampaignWorld.Give(pd, CampaignWorld.Ticket, 3);

            // Two ticket runs of S2, each charging 5 + 5 energy (25 → 5), one entering and one
            // victory key (5 → 1), one ticket (3 → 1) and one quota (3 → 1). Each run gives 30
            // exp, so 60 in all.
            var gop = new SweepCampaignStageGOP(CampaignWorld.S2, true, 2);
            Assert.Equal(GameOPResultCode.Success, gop.execute(pd));

            Assert.Equal(5, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(1, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(1, pd.getItemQuantity(CampaignWorld.Ticket));
            Assert.Equal(1, gop.quotaData.quota);
            Assert.Equal(60, pd.playerDBEntity.exp);
        }

        /// <summary>
        /// Each case trips one check while the others are met. S1 cannot be swept, and 0 runs is a
        /// system error. 11 runs exceed the VIP 0 limit of 10, and 2 stars are below the required
        /// 3. 4 runs exceed the quota of 3 even with 50 energy, and 3 ticket runs need more than
        /// the 2 tickets. One diamond run costs 5 of the 4 diamonds, 2 runs need 20 energy against
        /// 15, and 2 runs need four keys against 3.
        /// </summary>
        [Theory]
        [InlineData(CampaignWorld.S1, 3, 1, true, 30, GameOPResultCode.ThisStageCannotBeSweeped)]
        [InlineData(CampaignWorld.S2, 3, 0, true, 30, GameOPResultCode.SystemError)]
        [InlineData(CampaignWorld.S2, 3, 11, true, 30, GameOPResultCode.YouCannotSweepStageSoManyTimes)]
        [InlineData(CampaignWorld.S2, 2, 1, true, 30, GameOPResultCode.StageNeedMoreStarsToSweep)]
        [InlineData(CampaignWorld.S2, 3, 4, true, 50, GameOPResultCode.ThisStageHasNoQuotaToPlayable)]
        [InlineData(CampaignWorld.S2, 3, 3, true, 30, GameOPResultCode.SweepTicketIsNotEnough)]
        [InlineData(CampaignWorld.S2, 3, 1, false, 30, GameOPResultCode.NoSufficentDiamond)]
        [InlineData(CampaignWorld.S2, 3, 2, true, 15, GameOPResultCode.EnergyIsNotEnough)]
        // two runs need four keys
        [InlineData(CampaignWorld.S2, 3, 2, true, 30, GameOPResultCode.NoSufficentItems)]
        public void SweepCampaignStage_RefusalSpendsNothing(string stageId, int stars, int count, bool ticket, int energy, GameOPResultCode expected)
        {
            var pd = CampaignWorld.NewPlayer(CampaignWorld.CampaignParams);
            CampaignWorld.Campaign(pd, stars1: stars, stars2: stars);
            // Lets VIP 0 sweep with diamonds, so the no-ticket case is decided by 4 diamonds
            // against DIAMOND_SWEEP_PRICE of 5.
            VIPExcelManager.Instance.GetDataByID(0).allowDiamondSweep = true;
            pd.playerDBEntity.currentEnergy = energy;
            CampaignWorld.Give(pd, CampaignWorld.Key, 3);
            CampaignWorld.Give(pd, CampaignWorld.Ticket, 2);
            CampaignWorld.Give(pd, CampaignWorld.Diamond, 4);

            Assert.Equal(expected, new SweepCampaignStageGOP(stageId, ticket, count).execute(pd));

            // Every starting value is unchanged after a refusal: energy, keys, tickets, diamonds,
            // S2's quota of 3 and zero exp.
            Assert.Equal(energy, pd.playerDBEntity.currentEnergy, 1);
            Assert.Equal(3, pd.getItemQuantity(CampaignWorld.Key));
            Assert.Equal(2, pd.getItemQuantity(CampaignWorld.Ticket));
            Assert.Equal(4, pd.getDiamondValue());
            Assert.Equal(3, pd.campaignQuotaContainer.getData(CampaignStageExcelManager.Instance.GetDataByID(CampaignWorld.S2), pd).quota);
            Assert.Equal(0, pd.playerDBEntity.exp);
        }
    }
}
