/*
 * Holds one player's persisted state as an Entity Framework row in the "player" table that also
 * serializes with protobuf-net, along with lookups and timers derived from it. Four setters
 * (serverId, exp, totalPurchaseDiamond, arenaExp) clear a cached lookup object. The matching
 * getters (serverData, levelData, VIPLevelData, arenaLevelData) reload it from the singleton data
 * managers on the next read, so writes must go through the properties rather than the backing
 * fields. Several string columns hold comma-separated integer IDs and are exposed as List<int>
 * wrappers. The timer methods compare stored timestamps with playerData.synchronizedNowTime to
 * report the time left until energy or skill points refill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("player")]
    [ProtoContract]
    public class PlayerDBEntity : ICloneable
    {
        /// <summary>
        /// Assigning exp through its setter also leaves _levelData null, and legacyCode starts as
        /// "EMPTY" so the required column holds a value before anything else is set.
        /// </summary>
        public PlayerDBEntity()
    	{
    		exp = 0;
    		legacyCode = "EMPTY";
    	}
        /// <summary>
        /// The fields marked NotMapped below are backing storage and caches; only the public
        /// properties that wrap them become columns.
        /// </summary>
        [NotMapped]
        int _serverId;
        [NotMapped]
        int _exp;
        [NotMapped]
        public int _totalPurchaseDiamond;
        [NotMapped]
        int _arenaExp;
        [NotMapped]
        PlayerLevelExpData _levelData;
        [NotMapped]
        ArenaRankLevelData _arenaLevelData;
        [NotMapped]
        ServerDataExcelEntity _serverData;
        VIPLevelData _VIPLevelData;
        [Key]
        [ProtoMember(10)]
        public int playerKey { get; set; }

        [ForeignKey("memberKey")]
        public MemberDBEntity memberDBEntity { get; set; }
        [ProtoMember(20)]
        [Required]
        public int memberKey { get; set; }

        /// <summary>
        /// Clearing _serverData makes the next serverData read fetch the record for the new ID;
        /// without it, a changed serverId would keep returning the old server's data.
        /// </summary>
        [ProtoMember(30)]
        [Required]
        public int serverId
        {
            get { return _serverId; }
            set
            {
                _serverId = value;
    			_serverData = null;
            }
        }
        [ProtoMember(31)]
        [StringLength(30)]
        [Required]
        public string legacyCode { get; set; }
    	[ProtoMember(32)]
    	[StringLength(50)]
    	[Required]
        public string nickname { get; set; }

        [ProtoMember(35)]
    	[StringLength(50)]
    	[Required]
        public string picName { get; set; }

    	[ProtoMember(37)]
    	[StringLength(50)]
    	[Required]
        public string frameName { get; set; }
        
        /// <summary>
        /// Any change to exp drops the cached level, so levelData is recomputed from the new total
        /// on the next read.
        /// </summary>
        [ProtoMember(40)]
        [Required]
        public int exp
        {
            get { return _exp; }
            set
            {
                _exp = value;
                _levelData = null;
            }
        }
        [ProtoMember(50)]
        [Required]
        public float currentEnergy { get; set; }
        [ProtoMember(60)]
        [Required]
        public DateTime energyTime { get; set; }
    	/// <summary>
    	/// Writing the purchase total drops the cached VIP tier, so VIPLevelData and the
    	/// skill-point caps and intervals read from it follow the new amount.
    	/// </summary>
    	[ProtoMember(70)]
    	[Required]
    	public int totalPurchaseDiamond
        {
            get { return _totalPurchaseDiamond; }
            set
            {
                _totalPurchaseDiamond = value;
    			_VIPLevelData = null;
            }
        }
    	[ProtoMember(80)]
        [Required]
        public DateTime playerFunctionTime { get; set; }
        [Required]
    	[ProtoMember(90)]
    	public int midasHandCount { get; set; }
    	[Required]
    	[ProtoMember(100)]
    	public int buyEnergyCount { get; set; }
        [Required]
    	[ProtoMember(110)]
    	public int dailyBonusCount { get; set; }
        [Required]
    	[ProtoMember(120)]
    	public bool isNormalDailyBonusGot { get; set; }
        [ProtoMember(140)]
        [Required]
        public int serverWideChatTimes { get; set; }

        [Required]
        [ProtoMember(183)]
        public float arenaELO { get; set; }
        /// <summary>
        /// Dropping the cached arena level here also covers setRankingValue, which writes arenaExp
        /// through this setter.
        /// </summary>
        [ProtoMember(192)]
        [Required]
        public int arenaExp { 
            get { return _arenaExp; } 
            set 
            { 
                _arenaExp = value;
                _arenaLevelData = null;
            }
        }
        [Required]
        [ProtoMember(195)]
        public int arenaBestRank { get; set; }
        [ProtoMember(200)]
        [Required]
        public int arenaQuota { get; set; }
        [Required]
        [ProtoMember(210)]
        public DateTime arenaCooldown { get; set; }
        [ProtoMember(212)]
        [Required]
        public int arenaBuyCount { get; set; }
        [Required]
        [ProtoMember(215)]
        public int inviterCount { get; set; }
        /// <summary>
        /// inviterKey is nullable, so a player with no inviter has a null key and no inviterData.
        /// </summary>
        [ForeignKey("inviterKey")]
        public PlayerDBEntity inviterData { get; set; }
        [ProtoMember(220)]
        public int? inviterKey { get; set; }

        [ProtoMember(230)]
        public bool hasFirstPayment { get; set; }
        [ProtoMember(240)]
        public int totalCashPay { get; set; }


        [ProtoMember(260)]
        public int skillPointQuota { get; set; }
        [ProtoMember(270)]
        public DateTime skillRefreshTime { get; set; }
        [ProtoMember(280)]
        public int skillPointBuyCount { get; set; }

        //Far Quest
        [ProtoMember(290)]
        public bool isFarQuestEnable { get; set; }
        [ProtoMember(300)]
        public DateTime farQuestRefreshDateTime { get; set; }
        [ProtoMember(310)]
        public int farQuestRefreshQuota { get; set; }
        [ProtoMember(320)]
        public int farQuestProgress { get; set; }
        [ProtoMember(325)]
        public int farQuestProgressWave { get; set; }
        
        [ProtoMember(330)]
        public int farQuestChestProgress { get; set; }
        [ProtoMember(335)]
        public string farQuestRankId { get; set; }

        [ProtoMember(340)]
        public int arenaAttackWinCount { get; set; }
        [ProtoMember(350)]
        public int arenaDefendWinCount { get; set; }
        [ProtoMember(360)]
        public int changeNickNameCount { get; set; }

        [ProtoMember(370)]
        public int totalHeroFightPower { get; set; }
        [ProtoMember(371)]
    	[StringLength(150)]
        public string maxFightPowerHeroData { get; set; }
        [ProtoMember(372)]
        public int maxHeroFightPower { get; set; }
        [ProtoMember(380)]
        public int tutorialDisplayFlag { get; set; }
        [ProtoMember(390)]
        public int decorationBackground { get; set; }
        [ProtoMember(392)]
        public int decorationCharacter { get; set; }
        [ProtoMember(400)]
        public DateTime registerTime { get; set; }
        [ProtoMember(410)]
        public bool isHyperArena { get; set; }
        [ProtoMember(420)]
        public DateTime hyperArenaAttackTime { get; set; }
        [ProtoMember(430)]
        public DateTime hyperArenaDefendTime { get; set; }
        [ProtoMember(440)]
        public DateTime hyperArenaRefreshTime { get; set; }
        [ProtoMember(450)]
        public int hyperArenaAttackCount { get; set; }
        [ProtoMember(460)]
        public DateTime freezeTime { get; set; }
        [ProtoMember(470)]
    	[StringLength(500)]
        public string ConditionGiftGotMember { get; set; }
    	/// <summary>
    	/// Parses the comma-separated column into a new list on every read, so adding to the
    	/// returned list changes nothing; assign the whole list back to store it. If any token
    	/// fails to convert, as in "3,x,5", the catch returns an empty list instead of the valid
    	/// IDs.
    	/// </summary>
    	[NotMapped]
    	public List<int> ConditionGiftGotMemberList
        {
            get
            {
                if (ConditionGiftGotMember == null || ConditionGiftGotMember == string.Empty)
                {
                    return new List<int>();
                }
                try
                {
                    string[] strIds = ConditionGiftGotMember.Split(',');
                    List<int> ids = new List<int>();
                    foreach (string s in strIds)
                    {
                        int i = Convert.ToInt32(s);
                        ids.Add(i);
                    }
                    return ids;
                }
                catch (Exception)
                {
                    return new List<int>();
                }
            }
            // A null or empty list stores string.Empty; otherwise the IDs are joined in order,
            // e.g. [3, 5] becomes "3,5", and duplicates are kept.
            set 
            {
                if (value == null || value.Count == 0)
                    ConditionGiftGotMember = string.Empty;
                else
                    ConditionGiftGotMember = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
            }
        }
        [ProtoMember(475)]
        [StringLength(500)]
        public string CoopGiftGotMember { get; set; }
        /// <summary>
        /// Uses the same parse and join rules as ConditionGiftGotMemberList, applied to
        /// CoopGiftGotMember.
        /// </summary>
        [NotMapped]
        public List<int> CoopGiftGotMemberList
        {
            get
            {
                if (CoopGiftGotMember == null || CoopGiftGotMember == string.Empty)
                {
                    return new List<int>();
                }
                try
                {
                    string[] strIds = CoopGiftGotMember.Split(',');
                    List<int> ids = new List<int>();
                    foreach (string s in strIds)
                    {
                        int i = Convert.ToInt32(s);
                        ids.Add(i);
                    }
                    return ids;
                }
                catch (Exception)
                {
                    return new List<int>();
                }
            }
            set
            {
                if (value == null || value.Count == 0)
                    CoopGiftGotMember = string.Empty;
                else
                    CoopGiftGotMember = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
            }
        }

        [ProtoMember(490)]
        public int LeaderHeroId { get; set; }

        [ProtoMember(500)]
        [StringLength(5000)]
        public string usedFriend { get; set; }
        [NotMapped]
        public List<int> usedFriendList
        {
            get
            {
                // Only string.Empty is checked up front; a null usedFriend makes Split throw, and
                // the catch turns that into an empty list as well.
                if (usedFriend == string.Empty)
                {
                    return new List<int>();
                }
                try
                {
                    string[] strIds = usedFriend.Split(',');
                    List<int> ids = new List<int>();
                    foreach (string s in strIds)
                    {
                        int i = Convert.ToInt32(s);
                        ids.Add(i);
                    }
                    return ids;
                }
                catch (Exception)
                {
                    return new List<int>();
                }
            }
            // Unlike the gift lists, an empty or null list is stored as null rather than
            // string.Empty; the getter still reads that back as an empty list.
            set
            {
                if (value == null || value.Count == 0)
                    usedFriend = null;
                else
                    usedFriend = value.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
            }
        }
        [ProtoMember(510)]
        public DateTime refreshUsedistTime { get; set; }
        [ProtoMember(520)]
        public int rentCounter { get; set; }
        /// <summary>
        /// _highestMonsterLevel is the mapped, serialized property; highestMonsterLevel below is an
        /// unmapped pass-through to it.
        /// </summary>
        [ProtoMember(522)]
        public int _highestMonsterLevel { get; set; }
        [NotMapped]
        public int highestMonsterLevel { get {
            return _highestMonsterLevel;
        } set {
                _highestMonsterLevel = value;
        }
        }

        public string getInviteCode()
        {
            // Only playerKey is passed to the generator; no other player field affects its input.
            return GiftCodeGenerator.Instace.getInviteCode(playerKey);
        }


        /// <summary>
        /// Looked up from _exp through PlayerLevelExcelManager and cached until exp is set again.
        /// If the lookup returns null, the null check passes again on every read and the lookup
        /// repeats.
        /// </summary>
        [NotMapped]
        public PlayerLevelExpData levelData
        {
            get
            {
            	if(_levelData == null)
                {
            	    _levelData = PlayerLevelExcelManager.Instance.getLevelDataFromExp(_exp);
            	}
                return _levelData;
            }
        }
        [NotMapped]
        public ArenaRankLevelData arenaLevelData
        {
            get
            {
            	if(_arenaLevelData == null)
                {
            	    _arenaLevelData = ArenaRankExcelManager.Instance.getLevelDataFromExp(_arenaExp);
            	}
                return _arenaLevelData;
            }
        }
    	/// <summary>
    	/// Uses the serverId property and stays cached until serverId changes.
    	/// </summary>
    	[NotMapped]
    	public ServerDataExcelEntity serverData
        {
            get
            {
            	if(_serverData == null)
                {
            	    _serverData = DataWithIDManager<ServerDataExcelEntity,int>.Instance.GetDataByID(this.serverId);
            	}
                return _serverData;
            }
        }
        /// <summary>
        /// Returns zero once currentEnergy reaches the level's maximumEnergy; otherwise the next
        /// point is due one recovery interval after energyTime. Example with a 300 s interval:
        /// energyTime 10:00:00 and now 10:03:20 give 100 s, while at 10:06:00 the raw -60 s is
        /// clamped to zero.
        /// </summary>
        public TimeSpan getNextEnergySeconds(PlayerData playerData)
        {
            int maxEnergy = this.levelData.playerLevelData.maximumEnergy;
            //check if excess or not
            if (this.currentEnergy >= maxEnergy)
            {
                return TimeSpan.Zero;
            }
            TimeSpan recoveryTimeSpan = new TimeSpan(0, 0, GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY);
            TimeSpan result = (this.energyTime + recoveryTimeSpan).Subtract(playerData.synchronizedNowTime);
            //território negativo? apenas coloque 0
            if (result.TotalSeconds < 0)
            {
                result = TimeSpan.Zero;
            }
            return result;
        }

        /// <summary>
        /// Counts whole missing points by flooring currentEnergy, then adds that many intervals to
        /// energyTime. Example: max 60, currentEnergy 57.5 and a 300 s interval give 3 × 300 = 900
        /// s after energyTime, minus the time already passed. There is no early return at full
        /// energy; above the maximum the multiplier goes negative and moves the target earlier than
        /// energyTime before the clamp.
        /// </summary>
        public TimeSpan getFullEnergySeconds(PlayerData playerData)
        {
            int maxEnergy = this.levelData.playerLevelData.maximumEnergy;
            float currentEnergy = this.currentEnergy;
            TimeSpan timeSpan = new TimeSpan(0, 0, 
                  GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY * (maxEnergy - (int)Math.Floor(currentEnergy)));
            TimeSpan ret = (this.energyTime + timeSpan).Subtract(playerData.synchronizedNowTime);
            if(ret.TotalSeconds < 0)
            {
                ret = TimeSpan.Zero;
            }
            return ret;
        }

        /// <summary>
        /// The cap and refresh interval come from the current VIP tier, so they change along with
        /// totalPurchaseDiamond. Unlike the energy timers, the difference is not clamped, so a
        /// negative span is returned once skillRefreshTime plus one interval has passed.
        /// </summary>
        public TimeSpan getNextSkillPointSeconds(PlayerData playerData)
        {
            int maxSkillPoint = this.VIPLevelData.vipExcelData.maxSkillPoint;
            if (this.skillPointQuota >= maxSkillPoint)
            {
                return TimeSpan.Zero;
            }
            TimeSpan recoveryTimeSpan = this.VIPLevelData.vipExcelData.skillPointRefreshTime;
            TimeSpan timeSpan = (this.skillRefreshTime + recoveryTimeSpan).Subtract(playerData.synchronizedNowTime);

            return timeSpan;
        }

        public TimeSpan getFullSkillPointSeconds(PlayerData playerData)
        {
            // Multiplies the VIP refresh interval by the missing points; for example, 600 s × (10
            // − 7) gives a target 1800 s after skillRefreshTime. Convert.ToInt32 rounds fractional
            // seconds to the nearest whole second, and a quota above the cap makes the product
            // negative.
            int maxSkillPoint = this.VIPLevelData.vipExcelData.maxSkillPoint;
            int currentSkillPoint = this.skillPointQuota;

            //turn into seconds then + skill quota that need to restore then based refresh time.
            TimeSpan recoveryTimeSpan = new TimeSpan(0, 0, Convert.ToInt32(this.VIPLevelData.vipExcelData.skillPointRefreshTime.TotalSeconds * (maxSkillPoint - currentSkillPoint)));
            TimeSpan timeSpan = (this.skillRefreshTime + recoveryTimeSpan).Subtract(playerData.synchronizedNowTime);
            if (timeSpan.TotalSeconds < 0)
            {
                timeSpan = TimeSpan.Zero;
            }
            return timeSpan;
        }

        /// <summary>
        /// The tier is derived from totalPurchaseDiamond and cached until that total is set again;
        /// the skill-point timers read it twice per call and reuse the cached object.
        /// </summary>
        [NotMapped]
        public VIPLevelData VIPLevelData
        {
            get
            {
            	if(this._VIPLevelData == null)
                {
            	    this._VIPLevelData = VIPExcelManager.Instance.getLevelDataFromDiamonds(totalPurchaseDiamond);
            	}
                return _VIPLevelData;
            }
        }

        public int getNextBuyEnergyPrice()
        {
            // buyEnergyCount serves as the index into BUY_ENERGY_PRICE, so the first purchase
            // (count 0) reads the first entry.
            int currentPrice = GameDefinitions.Instance.BUY_ENERGY_PRICE.getIndexOrDefault(this.buyEnergyCount);

            return currentPrice;
        }

        public ItemExcelEntity getBuySkillCostItem()
        {
            // Returns the item record for ITEM_DIAMOND_ID; the result does not depend on this
            // player's fields.
            int itemId = GameDefinitions.Instance.ITEM_DIAMOND_ID;
            ItemExcelEntity item = DataWithIDManager<ItemExcelEntity,int>.Instance.GetDataByID(itemId);

            return item;
        }

        public int getNextBuySkillPointPrice()
        {
            // skillPointBuyCount serves as the index into BUY_SKILL_POINT_PRICE, in the same way
            // as the energy price.
            int currentPrice = GameDefinitions.Instance.BUY_SKILL_POINT_PRICE.getIndexOrDefault(this.skillPointBuyCount);

            return currentPrice;
        }

        /// <summary>
        /// Prices follow the purchase index and stop at the last entry; for example, with the list
        /// [10, 20, 50] and arenaBuyCount 5, the price is 50. An empty price list makes Last()
        /// throw InvalidOperationException.
        /// </summary>
        public int getNextBuyArenaQuotaPrice()
        {
            int currentPrice = 0;
            if (this.arenaBuyCount < GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE.Count)
            {
                currentPrice = GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE[this.arenaBuyCount];
            }
            else
            {
                currentPrice = GameDefinitions.Instance.ARENA_BUY_QUOTA_PRICE.Last();
            }
            return currentPrice;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the copy shares memberDBEntity, inviterData and
        /// the cached lookup objects with the original, while value-typed fields are copied.
        /// </summary>
        public object Clone()
        {
            return (PlayerDBEntity)this.MemberwiseClone();
        }

        /// <summary>
        /// Maps each leaderboard type to its score column; any other type scores 0.
        /// </summary>
        public int getRankingValue(LeaderBoardType rankType)
        {
            switch (rankType)
            {
                case LeaderBoardType.ArenaRanking:
                    return this.arenaExp;
                case LeaderBoardType.MaxHeroFightPower:
                    return this.maxHeroFightPower;
                case LeaderBoardType.TotalFightPower:
                    return this.totalHeroFightPower;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// ArenaRanking writes through the arenaExp setter, which also drops the cached arena
        /// level; other leaderboard types are ignored.
        /// </summary>
        public void setRankingValue(LeaderBoardType rankType, int afterValue)
        {
            switch (rankType)
            {
                case LeaderBoardType.ArenaRanking:
                    this.arenaExp = afterValue;
                    break;
                case LeaderBoardType.MaxHeroFightPower:
                    this.maxHeroFightPower = afterValue;
                    break;
                case LeaderBoardType.TotalFightPower:
                    this.totalHeroFightPower = afterValue;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A flag of 0 reads as true for every index; otherwise the result is bit index of the
        /// flag, so flag 5 (binary 101) gives true for 0 and 2 and false for 1. A negative flag
        /// stays negative after the arithmetic shift, and % 2 then gives 0 or -1, so every index
        /// reads false. C# uses only the low five bits of the shift count, so index 32 reads the
        /// same bit as index 0.
        /// </summary>
        public bool getTutorialDisplayFlagSingle(int index)
        {
            if (tutorialDisplayFlag == 0)
            {
                return true;
            }
            //1 -> 0000 0001 value will (value/2^x) % 2 ==1

            int flagValue = tutorialDisplayFlag >> index;

            //if it has 1 in it then it will return 1, otherwise 0
            int ret = flagValue % 2;

            //greater than 0, means it must be 1
            return ret > 0;
        }

    }
}
