/*
 * Builds new database entities and log records for the game through an abstract factory held in
 * one static instance. Create methods fill in default values and link each new entity to its
 * owner, either by object reference or by copying a key. setRequestTrigger records the current
 * request type and up to four parameters and advances a counter. The item, hero-change and
 * player-exp log builders copy these, so it must be called before logs are made for a request. A
 * few create methods also register the new record in a PlayerData table. The delete methods do
 * nothing here, except DeleteAllMerchantItem, which clears the merchant's itemTable.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

// The abstract factory, in order to create various object by pass the PlayerData & DB Entity data.
namespace Dorvimex.Game.Factory
{
    public abstract class DataFactoryBase
    {

        /// <summary>
        /// Shared by every caller; it stays null until setInstance is called, so Instance returns
        /// null before that.
        /// </summary>
        private static DataFactoryBase _instance;  // singleton pattern 

        public static DataFactoryBase Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Replaces the shared factory outright, with no locking and no null check, so whatever is
        /// passed in becomes the instance.
        /// </summary>
        public static void setInstance(DataFactoryBase targetFactory)
        {
            _instance = targetFactory;
        }

        /// <summary>
        /// Advanced once per setRequestTrigger call and stamped on item, hero-equip, hero-change
        /// and player-exp logs, so every log row made during one request shares the same value;
        /// after three triggers it reads 3.
        /// </summary>
        public long operationCounter = 0;
        public string requestType = String.Empty;
        public string param1 = String.Empty;
        public string param2 = String.Empty;
        public string param3 = String.Empty;
        public string param4 = String.Empty;

        /// <summary>
        /// Every parameter is overwritten on each call. Omitted ones become empty strings rather
        /// than keeping earlier values, so setRequestTrigger("buy", "5") leaves param2 to param4
        /// empty.
        /// </summary>
        public void setRequestTrigger(string requestType, string param1 = "", string param2 = "", string param3 = "", string param4 = "")
        {
            operationCounter++;
            this.requestType = requestType;
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
            this.param4 = param4;
        }

        // create a new member DB entity in default values.
        public virtual MemberDBEntity createMember(PlayerData pData)
        {
            MemberDBEntity newMemberDBEntity = new MemberDBEntity();

            return newMemberDBEntity;
        }

        // create a new player DB entity in default values, and attach it on given new member object.
        public virtual PlayerDBEntity createPlayer(PlayerData pData, MemberDBEntity member)
        {
            PlayerDBEntity playerDBEntity = new PlayerDBEntity();
            // The new player is linked to its member by object reference. Nickname and picture
            // come from GameDefinitions, while frameName is a fixed literal.
            playerDBEntity.memberDBEntity = member;
            playerDBEntity.nickname = GameDefinitions.Instance.DEFAULT_NICKNAME;
            playerDBEntity.frameName = "DefaultFrameName";
            playerDBEntity.picName = GameDefinitions.Instance.DEFAULT_PLAYER_PIC;

            return playerDBEntity;
        }

        // create a new hero DB entity in default values.
        public virtual HeroDBEntity createHero(PlayerData pData, PlayerDBEntity player)
        {
            HeroDBEntity newHeroDBEntity = new HeroDBEntity();
            newHeroDBEntity.player = player;
            return newHeroDBEntity;
        }

        // create a new hero skill DB entity in default values.
        public virtual HeroSkillDBEntity createHeroSkill(PlayerData pData, HeroDBEntity hero)
        {
            HeroSkillDBEntity skillDBEntity = new HeroSkillDBEntity();
            // Only the hero's key is copied, not the hero object, so the hero must already have
            // its heroKey set.
            skillDBEntity.heroKey = hero.heroKey;
            return skillDBEntity;
        }

        // create a new item DB entity in default values.
        public virtual ItemDBEntity createItem(PlayerData pData, PlayerDBEntity player)
        {
            ItemDBEntity newItemDBEntity = new ItemDBEntity();
            newItemDBEntity.player = player;
            return newItemDBEntity;
        }

        // create a new equip DB entity in default values.
        public virtual HeroEquipDBEntity createEquip(PlayerData pData, HeroDBEntity hero)
        {
            HeroEquipDBEntity newEquipDBEntity = new HeroEquipDBEntity();
            newEquipDBEntity.hero = hero;
            return newEquipDBEntity;
        }

        // create merchant DB entity
        public virtual MerchantDBEntity createMerchant( PlayerData pData, PlayerDBEntity player)
        {
            MerchantDBEntity merchant = new MerchantDBEntity();
            // latestUpdateTime starts at GameDefinitions.DATETIME_MIN_VALUE rather than the
            // current time.
            merchant.latestUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
            merchant.player = player;
            return merchant;
        }

        // create merchant item DB entity
        public virtual MerchantItemDBEntity createMerchantItem( PlayerData pData, MerchantDBEntity merchant)
        {
            MerchantItemDBEntity merchantItem = new MerchantItemDBEntity();
            merchantItem.merchant = merchant;
            return merchantItem;
        }

        // delete merchant DB entity
        public virtual void DeleteMerchant( PlayerData pData, MerchantDBEntity merchant) { }

        // delete all merchant item DB entity who belong to given merchant.
        public virtual void DeleteAllMerchantItem(PlayerData pData, MerchantDBEntity merchant)
        {
            // This clears only the in-memory itemTable of the given merchant; the base factory
            // touches nothing else.
            merchant.itemTable.Clear();
        }

        // delete merchant item DB entity.
        public virtual void DeleteMerchantItem(PlayerData pData, MerchantItemDBEntity merchantItem) { }

        // create gacha DB entity
        public virtual GachaTimeDBEntity CreateGacha( PlayerData pData, PlayerDBEntity player)
        {
            GachaTimeDBEntity gachaTime = new GachaTimeDBEntity();
            gachaTime.player = player;
            return gachaTime;
        }

        // create mail db entity
        public virtual MailDBEntity createMail(PlayerData pData, int recieverKey)
        {
            MailDBEntity mail = new MailDBEntity();
            mail.recieverKey = recieverKey;
            return mail;
        }

        // delete mail db entity.
        public virtual void DeleteMail(PlayerData pData, MailDBEntity mail) { }

        // create campaignStageDBEntity
        public virtual CampaignQuotaDBEntity createCampaignStage( PlayerData pData, PlayerDBEntity playerData)
        {
            CampaignQuotaDBEntity campaignStage = new CampaignQuotaDBEntity();
            campaignStage.player = playerData;
            return campaignStage;
        }

        public virtual StarDBEntity createStarRecord( PlayerData pData,  PlayerDBEntity playerDB)
        {
            StarDBEntity star = new StarDBEntity();
            star.playerDBEntity = playerDB;
            return star;
        }

        public virtual ArenaRecordDBEntity createArenaRecord(PlayerData pData, int attackerKey, int defenderKey)
        {
            ArenaRecordDBEntity arenaRecord = new ArenaRecordDBEntity();
            arenaRecord.attackerKey = attackerKey;
            arenaRecord.defenderKey = defenderKey;
            return arenaRecord;
        }

        public virtual MissionRecordDBEntity createMissionRecord(PlayerData pData, PlayerDBEntity playerData)
        {
            MissionRecordDBEntity missionRecord = new MissionRecordDBEntity();
            // The playerData parameter here is a PlayerDBEntity, and only its playerKey is copied
            // onto the record.
            missionRecord.playerKey = playerData.playerKey;
            return missionRecord;
        }

        public virtual GuildMissionRecordDBEntity createGuildMissionRecord(GuildContainer guild)
        {
            GuildMissionRecordDBEntity missionRecord = new GuildMissionRecordDBEntity();
            // The guild key is read through guild.guildData, so that must be set on the container.
            missionRecord.guildKey = guild.guildData.guildKey;
            return missionRecord; 
        }

        public virtual PlayerHistoryDBEntity createHistoryDBEntity(PlayerData pData, int playerKey)
        {
            PlayerHistoryDBEntity record = new PlayerHistoryDBEntity();
            record.playerKey = playerKey;
            return record;
        }

        public virtual HeroTeamDBEntity createHeroTeam(PlayerData pData, PlayerDBEntity playerData)
        {
            HeroTeamDBEntity record = new HeroTeamDBEntity();
            record.playerKey = playerData.playerKey;
            return record;
        }

        public virtual FarQuestEnemyDBEntity createFarQuestEnemy(PlayerData pData)
        {
            FarQuestEnemyDBEntity ret = new FarQuestEnemyDBEntity();
            return ret;
        }

        public virtual FarQuestChestDBEntity createFarQuestChest(PlayerData pData, int playerKey)
        {
            FarQuestChestDBEntity ret = new FarQuestChestDBEntity();
            ret.playerKey = playerKey;
            return ret;
        }

        public virtual VIPGiftDBEntity createVIPGiftEntity(PlayerData pData, int playerKey)
        {
            VIPGiftDBEntity ret = new VIPGiftDBEntity();
            ret.playerKey = playerKey;
            return ret;
        }

        public virtual GuildMerchantDBEntity createGuildMerchant(PlayerData pData, int playerKey, string merchantId)
        {
            GuildMerchantDBEntity rtn = new GuildMerchantDBEntity();
            rtn.playerKey = playerKey;
            rtn.merchantId = merchantId;
            return rtn;
        }

        public virtual DecorationDBEntity createDecorationData(PlayerData playerData)
        {
            DecorationDBEntity data = new DecorationDBEntity();
            // The player key is taken from the PlayerData's playerDBEntity, and unlockTime starts
            // at the player's registerTime. The decoration itself starts as NotUnlock.
            data.playerKey = playerData.playerDBEntity.playerKey;
            data.unlockTime = playerData.playerDBEntity.registerTime;
            data.decorationUnlock = DecorationUnlockType.NotUnlock;
            return data;
        }

        public virtual RaidBossRecordDBEntity createRaidBossRecordData(PlayerData playerData, int bossKey, long damage, HeroTeamDBEntity heroTeam)
        {
            RaidBossRecordDBEntity data = new RaidBossRecordDBEntity();
            // Level, nickname and key are copied as they stand at attack time, so later changes to
            // the player do not alter this record.
            data.attackerLevel = playerData.playerDBEntity.levelData.level;
            data.attackerNickName = playerData.playerDBEntity.nickname;
            data.attackerKey = playerData.playerDBEntity.playerKey;
            data.attackTime = playerData.synchronizedNowTime;
            data.bossKey = bossKey;
            data.damage = damage;
            // With no team, the fixed string "0" is stored instead of a serialized team.
            if (heroTeam != null)
            {
                data.usingTeamString = heroTeam.ToString(playerData);
            }
            else
            {
                data.usingTeamString = "0";
            }
            // Each new record starts with no reward claimable.
            data.isAbleToGetReward = false;
            return data;
        }

        public virtual GuardianChestDBEntity createGuardianChest(PlayerData playerData, int chestGroupId)
        {
            GuardianChestDBEntity data = new GuardianChestDBEntity();
            data.playerKey = playerData.playerDBEntity.playerKey;
            // previousChargeTime uses the synchronized game clock, and the count starts at
            // GUARDIAN_CHEST_START_COUNT.
            data.previousChargeTime = playerData.synchronizedNowTime;
            data.chestGroupId = chestGroupId;
            data.currentCount = GameDefinitions.Instance.GUARDIAN_CHEST_START_COUNT;
            return data;
        }

        public virtual RouletteDBEntity createRouletteData(PlayerData playerData)
        {
            RouletteDBEntity data = new RouletteDBEntity();
            data.playerKey = playerData.playerDBEntity.playerKey;
            // itemEntry starts as an empty list rather than null, so callers can add entries
            // straight away. lastUpdateTime starts at DATETIME_MIN_VALUE.
            data.itemEntry = new List<RouletteDBEntity.RouletteDBEntityEntry>();
            data.lastUpdateTime = GameDefinitions.DATETIME_MIN_VALUE;
            return data;
        }

        public virtual XOperation_AccumPayment_Record createAccumPaymentRecord(PlayerData playerData, int xopKey, int mainId)
        {
            XOperation_AccumPayment_Record data = new XOperation_AccumPayment_Record();
            // updateTime uses synchronizedNowTime, unlike the log builders below, which use
            // DateTime.Now.
            data.updateTime = playerData.synchronizedNowTime;
            data.playerKey = playerData.playerDBEntity.playerKey;
            data.xopKey = xopKey;
            data.accuMainId = mainId;
            return data;
        }

        public virtual XOperation_Personal_Record createXOpPersonalRecord(PlayerData playerData, int xopKey)
        {
            XOperation_Personal_Record record = new XOperation_Personal_Record();
            record.playerKey = playerData.playerDBEntity.playerKey;
            record.xopBaseKey = xopKey;
            return record;
        }

        public virtual ChapterBonusAqurieDBEntity createChapterBonusData( PlayerData playerData , ChapterBonusExcelEntity cb )
        {
            ChapterBonusAqurieDBEntity newData = new ChapterBonusAqurieDBEntity();
            newData.playerKey = playerData.playerDBEntity.playerKey;
            // id, chapterId and requireStars are copied from the spreadsheet row, and the bonus
            // starts as not acquired.
            newData.chapterBonusId = cb.id;
            newData.chapterId = cb.chapterId;
            newData.requireStars = cb.requireStars;
            newData.isAqurie = false;

            return newData;
        }

        public virtual PlayerFlagDBEntity CreatePlayerFlag( PlayerData playerData , string flagId )
        {
            PlayerFlagDBEntity data = new PlayerFlagDBEntity();
            data.playerFlagId = flagId;
            data.playerKey = playerData.playerDBEntity.playerKey;
            return data;
        }



        // Create Log DB Entity

        public virtual LogDBEntity createLog()
        {
            // This overload makes a log with the LogDBEntity defaults and no player data; the
            // overload below passes the PlayerData to the constructor.
            LogDBEntity log = new LogDBEntity();
            
            return log;
        }

        public virtual LogDBEntity createLog(PlayerData pData)
        {
            LogDBEntity log = new LogDBEntity(pData);            
            return log;
        }

        public virtual LogItemDBEntity createItemLog(PlayerData playerData, GainItemGOP gainItemGOP, ItemDBEntity before, ItemDBEntity after)
        {
            // The shared overload fills the common fields and the before/after quantities. This
            // one marks the change as a gain and takes the item id, quantity and quantity points
            // from the gain operation.
            LogItemDBEntity itemLog = createItemLog(playerData, before, after);

            itemLog.isGain = true;
            itemLog.itemId = gainItemGOP.itemId;
            itemLog.changeQ = gainItemGOP.quantity;
            itemLog.changeQP = gainItemGOP.quantityPoint;

            return itemLog;
        }

        public virtual LogItemDBEntity createItemLog(PlayerData playerData, DeleteItemGOP deleteItemGOP, ItemDBEntity before, ItemDBEntity after)
        {
            // A deletion is logged with isGain false and a changeQP of 0. Quantity points are not
            // read from the delete operation.
            LogItemDBEntity itemLog = createItemLog(playerData, before, after);

            itemLog.isGain = false;
            itemLog.itemId = deleteItemGOP.itemId;
            itemLog.changeQ = deleteItemGOP.quantity;
            itemLog.changeQP = 0.0f;

            return itemLog;
        }

        /// <summary>
        /// before and after are item snapshots whose quantity and quantityPoint become the log's
        /// before/after values. The log also carries operationCounter and the request fields set by
        /// the last setRequestTrigger.
        /// </summary>
        protected LogItemDBEntity createItemLog(PlayerData playerData, ItemDBEntity before, ItemDBEntity after)
        {
            LogItemDBEntity itemLog = new LogItemDBEntity();

            itemLog.operationCounter = operationCounter;
            itemLog.memberKey = playerData.memberDBEntity.memberKey;
            itemLog.playerKey = playerData.playerDBEntity.playerKey;
            itemLog.serverId = playerData.playerDBEntity.serverId;
            // logTime uses the local DateTime.Now, not the player's synchronized clock.
            itemLog.logTime = DateTime.Now;

            itemLog.beforeQ = before.quantity;
            itemLog.beforeQP = before.quantityPoint;

            itemLog.afterQ = after.quantity;
            itemLog.afterQP = after.quantityPoint;

            itemLog.requestType = requestType;
            itemLog.param1 = param1;
            itemLog.param2 = param2;
            itemLog.param3 = param3;
            itemLog.param4 = param4;

            return itemLog;
        }

        public virtual LogHeroEquipDBEntity createHeroEquipLog( PlayerData playerData, HeroGetEquipGOP gop )
        {
            // Hero-equip logs carry operationCounter but, unlike item logs, not requestType or the
            // params. gop.hero and gop.item must be set.
            LogHeroEquipDBEntity heroEquipLog = new LogHeroEquipDBEntity();

            heroEquipLog.operationCounter = operationCounter;
            heroEquipLog.memberKey = playerData.memberDBEntity.memberKey;
            heroEquipLog.playerKey = playerData.playerDBEntity.playerKey;
            heroEquipLog.serverId = playerData.playerDBEntity.serverId;
            heroEquipLog.logTime = DateTime.Now;

            heroEquipLog.heroId = gop.heroId;
            heroEquipLog.heroRank = gop.hero.rank;
            heroEquipLog.equipPos = gop.equipPos;
            heroEquipLog.equipItemId = gop.item.itemId;

            return heroEquipLog;
        }

        /// <summary>
        /// This mirrors the HeroGetEquipGOP overload field for field, reading the same members from
        /// a HeroCombineAndEquipGOP.
        /// </summary>
        public virtual LogHeroEquipDBEntity createHeroEquipLog(PlayerData playerData, HeroCombineAndEquipGOP gop)
        {
            LogHeroEquipDBEntity heroEquipLog = new LogHeroEquipDBEntity();

            heroEquipLog.operationCounter = operationCounter;
            heroEquipLog.memberKey = playerData.memberDBEntity.memberKey;
            heroEquipLog.playerKey = playerData.playerDBEntity.playerKey;
            heroEquipLog.serverId = playerData.playerDBEntity.serverId;
            heroEquipLog.logTime = DateTime.Now;

            heroEquipLog.heroId = gop.heroId;
            heroEquipLog.heroRank = gop.hero.rank;
            heroEquipLog.equipPos = gop.equipPos;
            heroEquipLog.equipItemId = gop.item.itemId;

            return heroEquipLog;
        }

        public virtual LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData, HeroGainExpGOP gop)
        {
            // The shared overload below fills the common fields and request fields. Each public
            // overload then sets the change type and its from/to values.
            LogHeroChangeDBEntity heroChangeLog = createHeroChangeLog(playerData);

            heroChangeLog.changeType = HeroChangeType.ExpGain;

            heroChangeLog.gainValue = gop.exp;

            // The from/to values come from the operation's oldLevel and newLevel snapshots.
            // Example: a hero at level 5 with 40 exp gaining 100 might log fromLevel 5 and
            // fromExpValue 40, with the new values as computed by the operation.
            heroChangeLog.fromTotalExp = gop.oldLevel.totalExp;
            heroChangeLog.fromLevel = gop.oldLevel.level;
            heroChangeLog.fromExpValue = gop.oldLevel.currentExp;

            heroChangeLog.toTotalExp = gop.newLevel.totalExp;
            heroChangeLog.toLevel = gop.newLevel.level;
            heroChangeLog.toExpValue = gop.newLevel.currentExp;

            return heroChangeLog;
        }

        public virtual LogHeroChangeDBEntity createHeroChangeLog( PlayerData playerData, HeroRankUpGOP gop )
        {
            LogHeroChangeDBEntity heroChangeLog = createHeroChangeLog(playerData);

            heroChangeLog.changeType = HeroChangeType.RankUp;

            heroChangeLog.gainValue = 0;

            // For a rank-up the level columns hold ranks. Total exp is the same on both sides, and
            // gainValue and the exp values are 0.
            heroChangeLog.fromTotalExp = gop.hero.exp;
            heroChangeLog.fromLevel = gop.oldRank;
            heroChangeLog.fromExpValue = 0;

            heroChangeLog.toTotalExp = gop.hero.exp;
            heroChangeLog.toLevel = gop.newRank;
            heroChangeLog.toExpValue = 0;

            return heroChangeLog;
        }

        public virtual LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData, HeroStarUpGOP gop)
        {
            LogHeroChangeDBEntity heroChangeLog = createHeroChangeLog(playerData);

            heroChangeLog.changeType = HeroChangeType.StarUp;

            heroChangeLog.gainValue = 0;

            // A star-up uses the same layout as a rank-up, with fromLevel and toLevel holding the
            // old and new star counts.
            heroChangeLog.fromTotalExp = gop.hero.exp;
            heroChangeLog.fromLevel = gop.oldStar;
            heroChangeLog.fromExpValue = 0;

            heroChangeLog.toTotalExp = gop.hero.exp;
            heroChangeLog.toLevel = gop.newStar;
            heroChangeLog.toExpValue = 0;

            return heroChangeLog;
        }

        protected LogHeroChangeDBEntity createHeroChangeLog(PlayerData playerData)
        {
            LogHeroChangeDBEntity heroChangeLog = new LogHeroChangeDBEntity();

            heroChangeLog.operationCounter = operationCounter;
            heroChangeLog.memberKey = playerData.memberDBEntity.memberKey;
            heroChangeLog.playerKey = playerData.playerDBEntity.playerKey;
            heroChangeLog.serverId = playerData.playerDBEntity.serverId;
            heroChangeLog.logTime = DateTime.Now;

            heroChangeLog.requestType = requestType;
            heroChangeLog.param1 = param1;
            heroChangeLog.param2 = param2;
            heroChangeLog.param3 = param3;
            heroChangeLog.param4 = param4;

            return heroChangeLog;
        }

        /// <summary>
        /// The base implementation does nothing.
        /// </summary>
        public virtual void deleteItemLog( PlayerData pData, LogItemDBEntity itemLog ) { }

        public virtual LogPlayerExpDBEntity createLogPlayerExp(PlayerData playerData, PlayerGainExpGOP gop)
        {
            // Player-exp logs are built inline but carry the same common and request fields as
            // item and hero-change logs.
            LogPlayerExpDBEntity expLog = new LogPlayerExpDBEntity();

            expLog.operationCounter = operationCounter;
            expLog.memberKey = playerData.memberDBEntity.memberKey;
            expLog.playerKey = playerData.playerDBEntity.playerKey;
            expLog.serverId = playerData.playerDBEntity.serverId;
            expLog.logTime = DateTime.Now;

            expLog.gainValue = gop.exp;

            expLog.fromTotalExp = gop.oldLevel.totalExp;
            expLog.fromLevel = gop.oldLevel.level;
            expLog.fromExpValue = gop.oldLevel.currentExp;

            expLog.toTotalExp = gop.newLevel.totalExp;
            expLog.toLevel = gop.newLevel.level;
            expLog.toExpValue = gop.newLevel.currentExp;

            expLog.requestType = requestType;
            expLog.param1 = param1;
            expLog.param2 = param2;
            expLog.param3 = param3;
            expLog.param4 = param4;

            return expLog;
        }

        public virtual LogPaymentDBEntity createLogPayment(PlayerData playerData)
        {
            // Payment logs get only the member, player and server keys and a log time. Neither
            // operationCounter nor the request fields are copied.
            LogPaymentDBEntity paymentLog = new LogPaymentDBEntity();

            paymentLog.memberKey = playerData.memberDBEntity.memberKey;
            paymentLog.playerKey = playerData.playerDBEntity.playerKey;
            paymentLog.serverId = playerData.playerDBEntity.serverId;
            paymentLog.logTime = DateTime.Now;
            
            return paymentLog;
        }

        public virtual LogCampaignDBEntity createLogCampaign(PlayerData playerData)
        {
            // Campaign logs are filled the same way as payment logs: identity keys and time only.
            LogCampaignDBEntity campaignLog = new LogCampaignDBEntity();

            campaignLog.memberKey = playerData.memberDBEntity.memberKey;
            campaignLog.playerKey = playerData.playerDBEntity.playerKey;
            campaignLog.serverId = playerData.playerDBEntity.serverId;
            campaignLog.logTime = DateTime.Now;

            return campaignLog;
        }

        // create exchange xoperation record DB entity
        public virtual XOperation_Exchange_Record createXOperationExchangeRecord(PlayerData playerData, int exchangeKey)
        {
            XOperation_Exchange_Record record = new XOperation_Exchange_Record();
            record.exchangeKey = exchangeKey;
            record.playerKey = playerData.playerDBEntity.playerKey;
            // The new record is also added to the player's exchangeRecordTable under exchangeKey,
            // so callers do not add it themselves.
            playerData.exchangeRecordTable.Add(exchangeKey, record);
            return record;
        }

        // create daily xoperation record DB entity
        public virtual XOperation_Daily_Record createXOperationDailyRecord(PlayerData playerData, int xOpKey )
        {
            XOperation_Daily_Record newDailyRecord = new XOperation_Daily_Record();
            newDailyRecord.playerKey = playerData.playerDBEntity.playerKey;
            newDailyRecord.dailyBaseKey = xOpKey;
            newDailyRecord.currentDays = 0;
            newDailyRecord.isTodaySignIn = false;
            // As with exchange records, the daily record is registered in dailyRecordTable under
            // its key. It starts at zero days and not signed in today.
            playerData.dailyRecordTable.Add(xOpKey, newDailyRecord);
            return newDailyRecord;
        }

        // create payment xoperation record DB entity
        public virtual XOperation_Payment_Record createXOpPaymentRecord( PlayerData playerData, int xOpKey )
        {
            // Unlike the daily and exchange records, this payment record is returned without being
            // added to any PlayerData table.
            XOperation_Payment_Record record = new XOperation_Payment_Record();
            record.playerKey = playerData.playerDBEntity.playerKey;
            record.paymentBaseKey = xOpKey;
            record.currentDays = 0;
            record.isBonusGet = false;
            record.todayPaymentValue = 0;
            return record;
        }

        // Create exception exchange data DB entity
        public virtual ExceptionExchangeDBEntity createExceptionExchangeData( PlayerData playerData , int mainId )
        {
            ExceptionExchangeDBEntity entity = new ExceptionExchangeDBEntity();

            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.mainId = mainId;
            // gainItemsRule starts as an empty list, and the entity is registered in
            // exExchangeTable under mainId.
            entity.gainItemsRule = new List<ExceptionExchangeItemEntry>();

            playerData.exExchangeTable.Add(mainId, entity);

            return entity;
        }

        public virtual PeriodBonusDBEntity createPeriodBonusDBEntity( PlayerData playerData, string periodId)
        {
            PeriodBonusDBEntity entity = new PeriodBonusDBEntity();
            entity.playerKey = playerData.playerDBEntity.playerKey;
            entity.periodId = periodId;
            // Each new entity starts as not acquired today.
            entity.isAquireToday = false;
            return entity;
        }

        public virtual XOperation_Gift_ServerRecord getOrCreateServerGiftRecord(int serverId, int giftId)
        {
            // The base version creates a new record on every call and does not use serverId or
            // giftId. Only prevUpdateTime is set, to the local current time.
            XOperation_Gift_ServerRecord record = new XOperation_Gift_ServerRecord();
            record.prevUpdateTime = DateTime.Now;            
            return record;
        }

        public virtual XOperation_Gift_PersonalRecord createPersonalGiftRecord(PlayerData playerData, int giftId)
        {
            XOperation_Gift_PersonalRecord record = new XOperation_Gift_PersonalRecord();
            // prevUpdateTime is set from local DateTime.Now rather than synchronizedNowTime.
            record.playerKey = playerData.playerDBEntity.playerKey;
            record.giftId = giftId;
            record.prevUpdateTime = DateTime.Now;
            return record;
        }

        public virtual LogHeroUsageDBEntity createHeroUsageRecord(PlayerData pdata, int heroId, string opName, string stageId = null)
        {
            // The player's highestMonsterLevel at this moment is stored with the usage. stageId
            // stays null when the caller omits it.
            LogHeroUsageDBEntity record = new LogHeroUsageDBEntity( pdata.playerDBEntity.playerKey
                , pdata.playerDBEntity.serverId
                , heroId
                , opName
                , pdata.playerDBEntity.highestMonsterLevel
                , stageId);
            return record;
        }
    }
}
