/*
 * Holds a player's whole client-side state, from base entities through item, hero, mail, merchant,
 * gacha, team and event-record tables, with protobuf-net tags on the persisted fields. A clock
 * offset computed in recomputeAllAfterGetDataFromServer, after serverTime is loaded, feeds
 * synchronizedNowTime, which the arena cooldown, energy and decoration code read as the current
 * time. Lookups into the item, hero, gacha and level-constraint tables return zero, null or a
 * default when an entry is missing rather than throwing. Level-ups are turned into queued step
 * data and delivered through levelUpCallback, and several methods hand work to GOP objects or
 * factory singletons that receive this instance.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{

    /// <summary>
    /// The ProtoMember numbers are each value's identity on the wire, so changing or reusing one
    /// breaks reading data written under the old numbers; members without a tag, such as
    /// levelUpCallback and the clock offset, are not serialized.
    /// </summary>
    [ProtoContract]
    /// <summary>
    /// 玩家自己的 所有資料..裡面有 所有獨立的 PlayerGeneralData 用來 在決定計算 "戰鬥,商城" 等等時 所需保存的玩家資料
    /// </summary>
    public class PlayerData
    {

        [ProtoMember(10)]
        /// <summary>
        /// 基本信息, 用來保存玩家基本的資訊, 但是該實體附屬於 玩家PlayerDBEntity
        /// </summary>
        public MemberDBEntity memberDBEntity;
        [ProtoMember(20)]
        /// <summary>
        /// 玩家DB資料庫..用來保存 玩家全部的資料, 紀錄所有的玩家的資料集合
        /// </summary>
        public PlayerDBEntity playerDBEntity;

        /// <summary>
        /// 玩家升級時的通知
        /// </summary>
        public Action<Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>, Queue<LevelConstraintExcelEntity>, Queue<LevelConstraintExcelEntity>> levelUpCallback;

        /// <summary>
        /// 紀錄 物品的字典..key是物品的ID,其所指向的值是 物品的資料庫實體
        /// </summary>
        [ProtoMember(30)]
        public Dictionary<int, ItemDBEntity> itemDictionary = new Dictionary<int, ItemDBEntity>();

        /// <summary>
        ///  紀錄 Hero的字典..key是Hero的ID, 其所指向的值是Hero的資料庫實體
        /// </summary>
        [ProtoMember(40)]
        public Dictionary<int, HeroDBEntity> heroDictionary = new Dictionary<int, HeroDBEntity>();



        /// <summary>
        /// Filled, overwritten and pruned per merchant id through setMerchantData.
        /// </summary>
        [ProtoMember(50)]
        /// <summary>
        /// 紀錄 Merchant的字典..key是Merchant的ID, 其所指向的值是Merchant的資料庫實體
        /// </summary>
        public Dictionary<string, MerchantDBEntity> merchantDictionary = new Dictionary<string, MerchantDBEntity>();


        /// <summary>
        /// Outer key is the gacha id and inner key the operation id, read by getGachaTimeData with
        /// 0 as the default inner key.
        /// </summary>
        [ProtoMember(60)]
        /// <summary>
        /// 紀錄 Gacha的字典..key是Gacha的ID, 其所指向的值是Gacha的資料庫實體
        /// </summary>
        public Dictionary<string, Dictionary<int, GachaTimeDBEntity>> gachaDictionary = new Dictionary<string, Dictionary<int, GachaTimeDBEntity>>();

        /// <summary>
        /// 紀錄 Roulette的字典..key是Roulette的ID, 其所指向的值是Roulette的資料庫實體
        /// </summary>
        [ProtoMember(64)]
        public Dictionary<string, Dictionary<int, RouletteDBEntity>> rouletteDictionary = new Dictionary<string, Dictionary<int, RouletteDBEntity>>();

        /// <summary>
        /// 紀錄 Mail的字典,,key是Mail的ID, 其所指向的值是Mail的資料庫實體
        /// </summary>
        [ProtoMember(70)]
        public SortedDictionary<int, MailDBEntity> mailDictionary = new SortedDictionary<int, MailDBEntity>();


        /// <summary>
        /// 紀錄 玩家通關進度與星數的容器
        /// </summary>
        [ProtoMember(80)]
        public CampaignQuotaContainer campaignQuotaContainer = new CampaignQuotaContainer();

        /// <summary>
        /// 紀錄 玩家解鎖的星級
        /// </summary>
        [ProtoMember(83)]
        public StarContainer starContainer = new StarContainer();

        /// <summary>
        /// 紀錄 章節獎勵
        /// </summary>
        [ProtoMember(85)]
        public Dictionary<int, ChapterBonusAqurieDBEntity> chapterBonusTable = new Dictionary<int, ChapterBonusAqurieDBEntity>();

        /// <summary>
        /// 競技場勝負紀錄
        /// </summary>
        [ProtoMember(90)]
        public List<ArenaRecordDBEntity> arenaRecords = new List<ArenaRecordDBEntity>();

        /// <summary>
        /// 紀錄 公會的容器
        /// </summary>
        [ProtoMember(100)]
        public GuildContainer guildContainer = new GuildContainer();

        /// <summary>
        /// 任務紀錄
        /// </summary>
        [ProtoMember(120)]
        public MissionController missionController = new MissionController();

        /// <summary>
        /// 英雄隊伍
        /// </summary>
        [ProtoMember(130)]
        public Dictionary<HeroTeamType, Dictionary<int, HeroTeamDBEntity>> heroTeamTable = new Dictionary<HeroTeamType, Dictionary<int, HeroTeamDBEntity>>();

        /// <summary>
        /// 路上遇到的敵人
        /// </summary>
        [ProtoMember(140)]
        public SortedDictionary<int, FarQuestEnemyDBEntity> farQuestEnemyTable = new SortedDictionary<int, FarQuestEnemyDBEntity>();
        /// <summary>
        /// 路上遇到的寶箱
        /// </summary>
        [ProtoMember(150)]
        public SortedDictionary<int, FarQuestChestDBEntity> farQuestChestTable = new SortedDictionary<int, FarQuestChestDBEntity>();

        /// <summary>
        /// VIP禮包紀錄
        /// </summary>
        [ProtoMember(160)]
        public Dictionary<int, VIPGiftDBEntity> vipGiftTable = new Dictionary<int, VIPGiftDBEntity>();

        /// <summary>
        /// Flag
        /// </summary>
        [ProtoMember(170)]
        public Dictionary<string, PlayerFlagDBEntity> flagTable = new Dictionary<string, PlayerFlagDBEntity>();

        /// <summary>
        /// ExMerchant
        /// </summary>
        [ProtoMember(180)]
        public Dictionary<int, ExceptionExchangeDBEntity> exExchangeTable = new Dictionary<int, ExceptionExchangeDBEntity>();

        /// <summary>
        /// 紀錄 付款金流
        /// </summary>
        [ProtoMember(190)]
        public Dictionary<string, List<LogPaymentDBEntity>> logPaymentTable = new Dictionary<string, List<LogPaymentDBEntity>>();

        /// <summary>
        /// 武將精靈寶箱紀錄
        /// </summary>
        [ProtoMember(191)]
        public Dictionary<int, GuardianChestDBEntity> guardianChestTable = new Dictionary<int, GuardianChestDBEntity>();

        /// <summary>
        /// 計算從伺服器來回的調整差值時間(差值時間)
        /// </summary>
        private TimeSpan m_serverClientAdjustTime = new TimeSpan();

        /// <summary>
        /// serverTime is serialized but the adjustment offset is not, so after loading,
        /// synchronizedNowTime equals the local clock until recomputeAllAfterGetDataFromServer
        /// runs.
        /// </summary>
        [ProtoMember(200)]
        /// <summary>
        /// 目前伺服器的時間初始化
        /// </summary>
        public DateTime serverTime = new DateTime();




        // #=========================================================
        //  Guild
        // #=========================================================
        #region Guild 公會操作請放這裡
        //guildMerchant

        [ProtoMember(220)]
        public Dictionary<string, GuildMerchantDBEntity> guildMerchantList = new Dictionary<string, GuildMerchantDBEntity>();

        //================decoration============================

        /// <summary>
        /// 手機端要顯示與儲存的道具資料
        /// </summary>
        [ProtoMember(230)]
        public Dictionary<int, DecorationDBEntity> decorationTable = new Dictionary<int, DecorationDBEntity>();

         /// <summary>
        ///  營運活動兌換紀錄
        /// </summary>
        [ProtoMember(240)]
        public Dictionary<int, XOperation_Exchange_Record> exchangeRecordTable = new Dictionary<int, XOperation_Exchange_Record>();

        /// <summary>
        ///  營運活動每日紀錄 
        /// </summary>
        [ProtoMember(250)]
        public Dictionary<int, XOperation_Daily_Record> dailyRecordTable = new Dictionary<int, XOperation_Daily_Record>();

        /// <summary>
        ///  營運活動付費紀錄 
        /// </summary>
        [ProtoMember(260)]
        public Dictionary<int, XOperation_Payment_Record> paymentRecordTable = new Dictionary<int, XOperation_Payment_Record>();

        /// <summary>
        ///  營運活動禮物紀錄 
        /// </summary>
        [ProtoMember(270)]
        public Dictionary<int, XOperation_Gift_PersonalRecord> personalGiftRecordTable = new Dictionary<int, XOperation_Gift_PersonalRecord>();

        [ProtoMember(280)]
        /// <summary>
        /// 計時禮物紀錄
        /// </summary>
        public Dictionary<string, PeriodBonusDBEntity> periodBonusTable = new Dictionary<string, PeriodBonusDBEntity>();

        [ProtoMember(290)]
        /// <summary>
        /// 累積付費禮物紀錄
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_AccumPayment_Record>> accumPaymentTable = new Dictionary<int, Dictionary<int, XOperation_AccumPayment_Record>>();

        [ProtoMember(300)]
        /// <summary>
        /// 個人限購紀錄(包含每日或每週)
        /// </summary>
        public Dictionary<int, XOperation_Personal_Record> xopPersonalRecord = new Dictionary<int, XOperation_Personal_Record>();

        [ProtoMember(310)]
        /// <summary>
        /// 牛奶禮包 購買紀錄
        /// </summary>
        public MilkGiftPersonalRecordDBEntity milkGiftPersonalRecord = new MilkGiftPersonalRecordDBEntity();

        /// <summary>
        /// Keyed by package record objects, so finding a package by payment id goes through the
        /// linear scan in getMilkGiftDataByPaymentId instead of the dictionary's hashing.
        /// </summary>
        [ProtoMember(320)]
        /// <summary>
        /// 牛奶禮包 購買紀錄(獨立獎勵清單)
        /// </summary>
        public Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord = new Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>>();


        #endregion

        public PlayerData()
        {
            init();
        }

        // #=========================================================
        //  TimeSpan 用來計算伺服器的時間加上客戶端的差值為目前客戶端的正確時間
        // #=========================================================
        #region Time Interval for ServerTime and ClientTime  HighOrderProperties
        /// <summary>
        /// 目前的客戶端的正確時間(目前的伺服器的時間+差值時間)
        /// </summary>
        public DateTime synchronizedNowTime
        {
            get
            {
                // Applies the server-minus-local offset to the local clock: server 12:00:10
                // against local 12:00:00 gives +10 s, so a local reading of 12:05:00 reports
                // 12:05:10.
                return DateTime.Now.Add(serverClientAdjustTime);
            }
        }

        /// <summary>
        /// 計算從伺服器來回的調整差值時間(差值時間)
        /// </summary>
        public System.TimeSpan serverClientAdjustTime
        {
            get { return m_serverClientAdjustTime; }
            set { m_serverClientAdjustTime = value; }
        }

        #endregion

        /// <summary>
        /// 依付款ID取得牛奶禮包的購買紀錄
        /// </summary>
        public KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>> getMilkGiftDataByPaymentId(string paymentID)
        {
            // Scans entries in enumeration order and returns the first whose key has the given
            // payment id; when none matches, the result has a null key and a null list, so callers
            // test Key for null.
            foreach (var record in milkGiftItemRecord)
            {
                if (record.Key.paymentid == paymentID)
                {
                    return record;
                }
            }
            return new KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>>(null, null);
        }

        // #=========================================================
        //  Guild 商店
        // #=========================================================
        #region Guild Merchnt 解析.call 請進這裡
        #endregion

        // #=========================================================
        //  道具操作
        // #=========================================================
        #region Item and Merchant and Gacha ParadeProperties









        #endregion
       

        #region Base on Server return data to do action on the member(Common Method HighOrder)
        /// <summary>
        /// 初始化 該玩家的全部資料
        /// </summary>
        public void init()
        {
            // Only the two base entities and these seven collections are reset; the containers,
            // mission controller, flag, decoration and event-record tables keep their contents.
            memberDBEntity = new MemberDBEntity();
            playerDBEntity = new PlayerDBEntity();
            itemDictionary.Clear();
            heroDictionary.Clear();
            merchantDictionary.Clear();
            gachaDictionary.Clear();
            mailDictionary.Clear();
            arenaRecords.Clear();
            heroTeamTable.Clear();
        }



        public void recomputeAllAfterGetDataFromServer()
        {
            DateTime localTime = DateTime.Now;
            // Must run after serverTime holds the server's value: a server 30 s ahead of the local
            // clock gives an offset of +30 s. The mission re-add and the function-time check run
            // after the offset is set.
            serverClientAdjustTime = serverTime.Subtract(localTime);
            missionController.reAddAllRecord();

            var processGop = new CheckPlayerFunctionsTimeGOP();
            processGop.execute(this);
        }

        #endregion

        /// <summary>
        /// Gold and diamonds are ordinary item-table entries under ids taken from GameDefinitions,
        /// so a missing entry reads as 0.
        /// </summary>
        public int getGoldValue()
        {
            return this.getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID);
        }

        public int getDiamondValue()
        {
            return this.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID);
        }

        /// <summary>
        /// 取得該附上道具ID的物品數量
        /// </summary>
        public int getItemQuantity(int itemId)
        {
            // An absent item and an entry with zero quantity both read as 0.
            if (itemDictionary.ContainsKey(itemId))
            {
                return itemDictionary[itemId].quantity;
            }
            return 0;
        }
        /// <summary>
        /// 取得該付上道具ID的物品數量(可以是小數)
        /// </summary>
        public float getItemQuantityPoint(int itemId)
        {
            // Same lookup as getItemQuantity but reads the fractional quantityPoint field; absent
            // items give 0.
            if (itemDictionary.ContainsKey(itemId))
            {
                return itemDictionary[itemId].quantityPoint;
            }
            return 0;
        }

        /// <summary>
        /// 取得該玩家 該Id的轉蛋時間資料
        /// </summary>
        public GachaTimeDBEntity getGachaTimeData(string gachaId, int xopId = 0)
        {
            // Two-level lookup by gacha id, then operation id defaulting to 0; a miss at either
            // level returns null.
            if (gachaDictionary.ContainsKey(gachaId))
            {
                if (gachaDictionary[gachaId].ContainsKey(xopId))
                {
                    return gachaDictionary[gachaId][xopId];
                }
            }
            return null;
        }

        /// <summary>
        /// 一次新增 全部的 郵箱資料並回傳新增的數量
        /// </summary>
        /// <param name="newMails">郵箱清單</param>
        /// <returns>所有資料增加的資料量number(不包含 全部的郵箱信件id數量)</returns>
        public int addAllMail(SortedDictionary<int, MailDBEntity> newMails)
        {
            // Only keys not already present are counted; a present key is removed and re-added
            // with the incoming entity, replacing it. Existing {1,2} with incoming {2,3} replaces
            // 2, adds 3 and returns 1.
            int allMailsCount = 0;
            foreach (var aMail in newMails)
            {
                //如果原先的mail有 發生變動 .則 需要先 刪除在新增
                if (this.mailDictionary.ContainsKey(aMail.Key))
                {
                    this.mailDictionary.Remove(aMail.Key);
                    this.mailDictionary.Add(aMail.Key, aMail.Value);
                    
                }
                else
                {
                    allMailsCount++;
                    this.mailDictionary.Add(aMail.Key, aMail.Value);
                }
            }

            return allMailsCount;
        }
        /// <summary>
        /// 一次刪除 已經刪除過的 郵箱資料清單
        /// </summary>
        /// <param name="deleteMails">郵箱清單_放置被刪除 郵箱的id的清單</param>
        public void deleteAllMails(List<int> deleteMails)
        {
            // Ids that are not present are ignored, so repeating a delete has no effect.
            foreach (var id in deleteMails)
            {
                if (this.mailDictionary.ContainsKey(id))
                {
                    this.mailDictionary.Remove(id);    
                }
            }
        }



        #region HighOrderMethod(get player type data)

        /// <summary>
        /// Builds a set of every PlayerDataType enum value; the result does not depend on this
        /// player's data.
        /// </summary>
        public HashSet<PlayerDataType> getAllDataType(){
            var resultSet = new HashSet<PlayerDataType>();
            foreach(PlayerDataType dataType in Enum.GetValues(typeof(PlayerDataType))){
                resultSet.Add(dataType);
            }
            return resultSet;
        }

        /// <summary>
        /// 取得夥伴
        /// </summary>
        /// <param name="heroId"> 夥伴的id </param>
        public HeroDBEntity getOneHero(int heroId)
        {
            // Returns null for an unknown hero id.
            if (heroDictionary.ContainsKey(heroId))
            {
                return heroDictionary[heroId];
            }

            return null;
        }

        /// <summary>
        /// 判斷冒險關卡的進入狀況
        /// </summary>
        public StageProgressState checkStageProgress(string episodeId, int chapterId, int stageId)
        {
            // Resolves the stage from the campaign table and defers to the entity overload, which
            // maps an unknown stage to OverProgress.
            var stage = CampaignStageExcelManager.Instance.getStage(episodeId, chapterId, stageId);
            return this.checkStageProgress(stage);
        }

        /// <summary>
        /// 判斷冒險關卡的進入狀況
        /// </summary>
        public StageProgressState checkStageProgress(CampaignStageExcelEntity stage)
        {
            if(stage == null)
            { 
                return StageProgressState.OverProgress;
            }

            // Cleared is checked before the unlock rule, so a passed stage reports cleared even if
            // its unlock condition no longer holds; a stage neither passed nor unlocked is
            // OverProgress.
            bool passed = campaignQuotaContainer.checkStagePassed(stage.ID,this);
            if (passed == true)
            {
                return StageProgressState.cleared;
            }

            bool canAccess = UtilitiesFunctions.campaignValidCheck(stage.unlock,this);
            if (canAccess == true)
            {
                return StageProgressState.Newest;
            }

            return StageProgressState.OverProgress;
        }

        /// <summary>
        /// 取得英雄隊伍
        /// </summary>
        public bool getHeroTeam(out HeroTeamDBEntity heroTeam, HeroTeamType teamType, int index = 0)
        {
            // Creates missing slots on demand: a team type with no table gets an empty one, and a
            // missing index gets a factory-built team stored under that type and index.
            heroTeam = null;
            if (heroTeamTable.ContainsKey(teamType) == false)
            {
                heroTeamTable.Add(teamType, new Dictionary<int, HeroTeamDBEntity>());
            }
            if (heroTeamTable[teamType].ContainsKey(index) == false)
            {
                heroTeam = DataFactoryBase.Instance.createHeroTeam(this, playerDBEntity);
                heroTeam.heroTeamType = teamType;
                heroTeam.heroTeamIndex = index;
                // A new CoopBattle team is seeded with the first hero in heroDictionary's
                // enumeration order, with fight data values 100 and 0.
                if (teamType == HeroTeamType.CoopBattle)
                {
                    var firstHeroId = heroDictionary.ToList()[0].Key;
                    heroTeam.heroList.Add(firstHeroId, new SingleHeroFightData(firstHeroId, 100.0f, 0.0f));
                }
                heroTeamTable[teamType].Add(index, heroTeam);
                // false tells the caller the returned team was just created rather than loaded;
                // either way heroTeam is the stored instance.
                return false;
            }
            heroTeam = heroTeamTable[teamType][index];

            return true;
        }

        /// <summary>
        /// Returns true once the data is merged, whether or not the slot existed before.
        /// </summary>
        public bool setHeroTeam(HeroTeamType teamType, HeroTeamDBEntity heroTeam, int index = 0)
        {
            // A null or empty team is rejected with false and no slot is created.
            if(heroTeam == null || heroTeam.heroCount() <= 0)
            {
                return false;
            }
            
            HeroTeamDBEntity newHeroTeam = null;
            // Called for its side effect of ensuring the slot exists; the stored team is then
            // updated in place through absorbData rather than replaced, so existing references to
            // it see the new data.
            bool ok = this.getHeroTeam(out newHeroTeam, teamType, index);
            heroTeamTable[teamType][index].absorbData(heroTeam,false);
            return true;
        }

        public TimeSpan getNextArenaFightCooldown()
        {
            // The next fight is allowed at the last fight time plus the VIP tier's cooldown; with
            // the last fight at 10:00 and a 10-minute cooldown, a synchronized time of 10:04
            // returns 6 minutes and anything after 10:10 returns zero.
            DateTime cooldownTime = playerDBEntity.arenaCooldown.Add(playerDBEntity.VIPLevelData.vipExcelData.arenaCooldown);
            if (cooldownTime > synchronizedNowTime)
            {
                return cooldownTime.Subtract(synchronizedNowTime);
            }
            return new TimeSpan(0,0,0);
        }
     
        /// <summary>
        /// 上層呼叫的商店物件 的方法 需要額外呼叫函式設定該商店商品列表
        /// </summary>
        /// <param name="merchantIdList"></param>
        /// <param name="merchatTable"></param>
        public void setMerchantData(List<string> merchantIdList,Dictionary<string, MerchantDBEntity> merchatTable)
        {
            // Only listed ids are touched: an id present in the table is inserted or overwritten,
            // an id missing from it is removed locally, and unlisted merchants stay as they are.
            // List [A,B] with table {A} updates A and drops B.
            foreach (var merchantId in merchantIdList)
            {
                if(merchatTable.ContainsKey(merchantId))
                {
                    if (merchantDictionary.ContainsKey(merchantId))
                    {
                        merchantDictionary[merchantId] = merchatTable[merchantId];
                    }else{
                        merchantDictionary.Add(merchantId,merchatTable[merchantId]);
                    }
                }else if(merchantDictionary.ContainsKey(merchantId)){
                    merchantDictionary.Remove(merchantId);
                }
            }
        }

        public void setMerchantData(MerchantDBEntity merchantData)
        {
            //轉接上去是為了統一先拿出商店容器
            var dbContainer = new Dictionary<string, MerchantDBEntity>();
            // Wraps the single merchant into a one-entry table and list so it always takes the
            // insert-or-overwrite path.
            dbContainer.Add(merchantData.merchantId, merchantData);
            var idList = new List<string>();
            idList.Add(merchantData.merchantId);
            setMerchantData(idList,dbContainer);
        }
            
        /// <summary>
        /// 是否存在遊戲flag
        /// </summary>
        public bool hasFlag(string flagId)
        {
            // Checks key presence only; the flag entity's contents are not inspected.
            if (flagTable.ContainsKey(flagId))
            {
                return true;
            }
            return false;
        }

        #endregion




        #region SaveToDB

        /// <summary>
        /// Does nothing here; a subclass can override it to persist the data.
        /// </summary>
        public virtual void saveToDatabase()
        {
            
        }

        #endregion


  
        public void computPlayerLevelUp(PlayerLevelExpData beforeData,PlayerLevelExpData afterData)
        {
            // Nothing is queued or called back when the level is unchanged; when afterData's level
            // is lower the loop body never runs, so no callback fires either.
            if (beforeData.level == afterData.level)
            {
                return;
            }
            var levelUpList = new Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>();
            var levelUpNotifyEventList = new Queue<LevelConstraintExcelEntity>();
            var levelUpDisplayGuideList = new Queue<LevelConstraintExcelEntity>();
            // One step per level gained: from 3 to 5 this yields the steps 3 to 4 and 4 to 5, and
            // picks up constraints requiring levels 4 and 5.
            for (int i = beforeData.level; i < afterData.level; i++)
            {
                var levelDataBefore = PlayerLevelExcelManager.Instance.GetDataByID(i);
                var levelDataAfter = PlayerLevelExcelManager.Instance.GetDataByID(i + 1);

                // A step whose level row is missing from the table is skipped and contributes
                // nothing.
                if (levelDataBefore != null && levelDataAfter != null)
                {
                    // Temporary entities are given each level's total exp, and the step data is
                    // read back through their levelData.
                    var dbBefore = new PlayerDBEntity { exp = levelDataBefore.totalExp };
                    var dataBefore = dbBefore.levelData;
                    var dbAfter = new PlayerDBEntity { exp = levelDataAfter.totalExp };
                    var dataAfter = dbAfter.levelData;
                    levelUpList.Enqueue(new DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>(dataBefore, dataAfter));

                    // Every constraint row is scanned for each step; one row can enter both queues
                    // when it is both a notify event and a display guide.
                    foreach (var levelConstraintExcelItem in LevelConstraintExcelManager.Instance.GetList)
                    {
                        if (levelConstraintExcelItem.levelRequire == i + 1)
                        {
                            if (levelConstraintExcelItem.isNotifyEvent)
                            {
                                levelUpNotifyEventList.Enqueue(levelConstraintExcelItem);
                            }
                            if (levelConstraintExcelItem.isDisplayGuide)
                            {
                                levelUpDisplayGuideList.Enqueue(levelConstraintExcelItem);
                            }
                        }
                    }
                }
            }

            // The callback receives the three queues only when at least one step was built and a
            // listener is set.
            if (levelUpList.Count > 0 && levelUpCallback != null)
            {
                levelUpCallback(levelUpList, levelUpNotifyEventList, levelUpDisplayGuideList);
            }
        }

        /// <summary>
        /// 透過子系統名稱抓到玩家要解鎖的等級
        /// </summary>
        /// <param name="systemType"></param>
        /// <returns>0代表沒有該系統或不需要依照等級決定是否解鎖</returns>
        public int getSubSystemAvalibleLevel(SubSystemType systemType)
        {
            // Enum overloads look up the constraint row by the enum member's name.
            return getSubSystemAvalibleLevel(systemType.ToString());
        }
        /// <summary>
        /// Returns the row's required level, or 0 when no row exists for the name.
        /// </summary>
        public int getSubSystemAvalibleLevel(string name)
        {
            LevelConstraintExcelEntity excelEntity = LevelConstraintExcelManager.Instance.GetDataByID(name);
            if (excelEntity != null)
            {
                return excelEntity.levelRequire;
            }
            return 0;
        }
        public bool isSubSystemAvalible(string name)
        {
            int currentLevel = playerDBEntity.levelData.level;
            LevelConstraintExcelEntity excelEntity = LevelConstraintExcelManager.Instance.GetDataByID(name);
            // No row means available; a row whose enableMode is anything but Enable means
            // unavailable at any level; otherwise the current level must reach levelRequire, so a
            // requirement of 10 is false at level 9 and true at level 10.
            if (excelEntity != null)
            {
                if (excelEntity.enableMode != SubSystemEnableType.Enable)
                {
                    return false;
                }
                if (excelEntity.levelRequire <= currentLevel)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public bool isSubSystemAvalible(SubSystemType systemType)
        {
            return isSubSystemAvalible(systemType.ToString());
        }

        public SubSystemEnableType getSubSystemEnableType(string name)
        {
            LevelConstraintExcelEntity excelEntity = LevelConstraintExcelManager.Instance.GetDataByID(name);
            if (excelEntity != null)
            {
                return excelEntity.enableMode;
            }
            // A name with no row reports DisableAndDisappear.
            return SubSystemEnableType.DisableAndDisappear;
        }

        /// <summary>
        /// 可 回到 最高的能量 到底需要多久的時間
        /// </summary>
        public TimeSpan GetTimeToRestoreFullEnergy()
        {
            int energyMax = this.playerDBEntity.levelData.playerLevelData.maximumEnergy;
            float currentEnergy = this.playerDBEntity.currentEnergy;
            DateTime lastEnergyTime = this.playerDBEntity.energyTime;
            DateTime currentTime = this.synchronizedNowTime;
            // Full energy arrives at energyTime plus the missing energy times the per-point
            // recovery seconds; max 60, current 50 and 300 s per point give 3000 s, so if
            // energyTime was 1000 s ago, 2000 s remain. A moment already past clamps to zero.
            TimeSpan timeToFullEnergy = lastEnergyTime.AddSeconds((energyMax - currentEnergy) * GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY) - currentTime;
            if (timeToFullEnergy.TotalSeconds <= 0)
            {
                return new TimeSpan();
            }
            return timeToFullEnergy;
        }

        /// <summary>
        /// 更新玩家次數排名 (如果 小於0則判斷為 尚未有資料)
        /// </summary>
        /// <param name="rankType">排名種類</param>
        /// <param name="valueAfter">更新當下的真實次數</param>
        public virtual void addOrModifyRankValue(LeaderBoardType rankType, int valueAfter)
        {
            // Virtual so subclasses can extend it; here it only forwards to the entity.
            playerDBEntity.setRankingValue(rankType, valueAfter);
        }


        /// <summary>
        /// 為了判斷是否轉蛋開啟
        /// </summary>
        public void refreshGacha()
        {
            // Only gachas whose enable rule is AlwaysEnable get the mode check, each with
            // operation id 0; gachas under other rules are not checked here.
            foreach (var gachaData in DataWithIDManager<GachaExcelEntity, string>.Instance.GetList)
            {
                //強制檢查轉蛋模式 (常駐(才會重設今日轉蛋，每週轉蛋) )
                if (gachaData.enableRule == GachaEnableMode.AlwaysEnable)
                {
                    var checkGachaGOP = new CheckGachaModeGOP(gachaData.id, 0);
                    checkGachaGOP.execute(this);
                }
            }
        }

        /// <summary>
        /// 嘗試構建出道具表
        /// </summary>
        public void tryToConstructDecorationTable()
        {
            foreach(var excelData in DecorationExcelManager.Instance.GetList)
            {
                // Existing entries are never overwritten, so repeated calls only add missing rows,
                // and rows whose starting status is Hide are never added.
                if(!decorationTable.ContainsKey(excelData.id) && excelData.startingStatus != DecorationStartingType.Hide)
                {
                    var decoration = DataFactoryBase.Instance.createDecorationData(this);
                    decoration.decorationId = excelData.id;
                    // StartOpen becomes StartUnlock and Locked becomes NotUnlock, both stamped
                    // with the synchronized time; any other status keeps the factory defaults.
                    if(excelData.startingStatus == DecorationStartingType.StartOpen)
                    {
                        decoration.decorationUnlock = DecorationUnlockType.StartUnlock;
                        decoration.unlockTime = this.synchronizedNowTime;
                    }else if(excelData.startingStatus == DecorationStartingType.Locked)
                    {
                        decoration.decorationUnlock = DecorationUnlockType.NotUnlock;
                        decoration.unlockTime = this.synchronizedNowTime;
                    }
                    decorationTable.Add(decoration.decorationId,decoration);
                }
            }
        }


        /// <summary>
        /// Does nothing here; a subclass can override it.
        /// </summary>
        public virtual void onLevelUp()
        {
       
        }

        /// <summary>
        /// 獲得特殊商店ID
        /// </summary>
        public int GetExMerchantID()
        {
            if (playerDBEntity == null)
            {
                return 1;
            }
            // Maps a non-negative player key to an id from 1 to 5, so key 12 gives 3; with no
            // player entity the id is 1.
            return playerDBEntity.playerKey % 5 + 1;
        }

        /// <summary>
        /// 判斷此商品是否已經第一次購買了
        /// </summary>
        public bool alreadyFirstPaid(string productId)
        {
            // True only when some payment log for the product is marked meaningful for first
            // payment; an absent or null list gives false.
            if (logPaymentTable.ContainsKey(productId) && logPaymentTable[productId] != null)
            {
                foreach (var logPayment in logPaymentTable[productId])
                {
                    if (logPayment.isMeanfulForFirstPayment)
                        return true;
                }
            }
            return false;
        }



        /// <summary>
        /// 取得目前總星星數量
        /// </summary>
        public int getTotalStar()
        {
            // The star total is the quantity of the star item, so it reads 0 until that item
            // exists.
            return this.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID);
        }

        /// <summary>
        /// 任務排序
        /// </summary>
        public int MissionCompareFunction(MissionRecordDBEntity x,MissionRecordDBEntity y)
        {
            // Orders missions by weight: 1 for target reached with isFinished false, 2 for in
            // progress, 3 for unavailable, 4 for finished. Availability is checked first, so an
            // unavailable mission weighs 3 even if it is finished.
            int xWeight = 0;
            int yWeight = 0;
            if (x.excelData.checkAvalible(this,missionController,false) == false)
            {
                xWeight = 3;
            }
            else if (x.isFinished == true)
            {
                xWeight = 4;
            }
            else
            {
                var xProgress = x.getCurrentProgress(this);
                if (xProgress.item1 >= xProgress.item2)
                {
                    xWeight = 1;
                }
                else
                {
                    xWeight = 2;
                }
            }

            if (y.excelData.checkAvalible(this, missionController,false) == false)
            {
                yWeight = 3;
            }
            else if (y.isFinished == true)
            {
                yWeight = 4;
            }
            else
            {
                var yProgress = y.getCurrentProgress(this);
                if (yProgress.item1 >= yProgress.item2)
                {
                    yWeight = 1;
                }
                else
                {
                    yWeight = 2;
                }
            }


            // Equal weights fall back to mission id order; an x at 5 of 5 progress weighs 1 and
            // sorts before a finished y weighing 4.
            if (xWeight == yWeight)
            {
                return x.missionId.CompareTo(y.missionId);
            }
            else
            {
                return xWeight.CompareTo(yWeight);
            }
        }

    }
}
