/*
 * Defines the protobuf message classes for campaign stages: the reply to entering a stage,
 * claiming the bonuses of one chapter, refreshing a stage quota, sweeping a stage, and reporting a
 * stage result. Each request and its matching response return the same byte Code, and each request
 * names a SubSystemType member through levelConstraintName. Every class turns itself into a string
 * with OperationBase.Serialize. CreateInstanceFromString rebuilds a message by creating an empty
 * instance with the private constructor, and Deserialize then copies each field from a freshly
 * decoded copy. Adding a field means giving it an unused ProtoMember number, assigning it in the
 * public constructor and copying it in Deserialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Reply to entering a campaign stage, sent under code 33. It carries the result, the stage id,
    /// the loot list, the gold charged, the energy value with its time, and optionally a raid boss
    /// record and a token item.
    /// </summary>
    [ProtoContract]
    public class EnterCampaignStageResponse : Dorvimex.Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 33; }
        }

        /// <summary>
        /// Builds the reply in two steps: an empty instance from the private constructor, then
        /// Deserialize fills it in. If decoding yields null, the instance is still returned with
        /// its defaults, such as an empty gainItemList and energyTime of DateTime.MinValue.
        /// </summary>
        public override Dorvimex.Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            EnterCampaignStageResponse response = new EnterCampaignStageResponse();
            response.Deserialize(str);
            return response;
        }

        /// <summary>
        /// ProtoMember numbers are each field's identity on the wire and are matched by number, not
        /// by declaration order. Changing or reusing a number breaks reading messages written with
        /// the old numbering.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public string id = null;

        [ProtoMember(40)]
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>(); //战利品

        [ProtoMember(50)]
        public int removeGold = 0; // 移除跳关消耗的金币

        /// <summary>
        /// Has no initializer, so it stays null when the constructor gets no raid boss.
        /// protobuf-net writes nothing for a null member, so the decoded copy is null too.
        /// </summary>
        [ProtoMember(60)]
        public RaidBossDBEntity raidBoss;

        [ProtoMember(70)]
        public float energy;

        [ProtoMember(80)]
        public DateTime energyTime = DateTime.MinValue;

        [ProtoMember(90)]
        public ItemDBEntity gainToken;

        /// <summary>
        /// Private, so outside code must supply every field through the public constructor;
        /// CreateInstanceFromString uses this one only to get an empty instance to fill.
        /// </summary>
        private EnterCampaignStageResponse()
        { 
        }

        /// <summary>
        /// raidBoss is the only argument with a default, so callers without a raid boss stop after
        /// gainToken. The argument order differs from the field tags, which has no effect on the
        /// wire.
        /// </summary>
        public EnterCampaignStageResponse(GameOPResultCode resultCode
            , string id
            , List<ItemDBEntity> gainItemList
            , int removeGold
            , float energy
            , DateTime energyTime
            , ItemDBEntity gainToken
            , RaidBossDBEntity raidBoss = null)
        {
            this.resultCode = resultCode;
            this.id = id;
            // Stores the caller's list reference without copying it, so changes made to that list
            // before Serialize appear in the message.
            this.gainItemList = gainItemList;
            this.removeGold = removeGold;
            this.energy = energy;
            this.energyTime = energyTime;
            this.raidBoss = raidBoss;
            this.gainToken = gainToken;
        }

        /// <summary>
        /// Delegates to OperationBase.Serialize with this instance; Deserialize must read the
        /// string back with the matching OperationBase.Deserialize.
        /// </summary>
        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            // Decodes into a separate object and copies each field across, because an instance
            // cannot replace itself. When decoding yields null, every field keeps its previous
            // value.
            EnterCampaignStageResponse ret = Core.Photon.Operations.OperationBase.Deserialize<EnterCampaignStageResponse>(str);
            if (null != ret)
            {
                resultCode = ret.resultCode;
                id = ret.id;
                // Takes over the decoded list reference rather than merging entries into the
                // current list.
                gainItemList = ret.gainItemList;
                removeGold = ret.removeGold;
                energy = ret.energy;
                energyTime = ret.energyTime;
                raidBoss = ret.raidBoss;
                gainToken = ret.gainToken;
            }
        }
    }



    /// <summary>
    /// Request to claim the bonuses of the chapter named by chapterId. It is answered by
    /// ObtainChapterBonusInOneChapterResponse under the same code, 79.
    /// </summary>
    [ProtoContract]
    public class ObtainChapterBonusInOneChapterRequest : Dorvimex.Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 79; }
        }

        [ProtoMember(10)]
        public string chapterId;

        
        /// <summary>
        /// nameof turns the enum member into a fixed string at compile time, here "CampaignNormal",
        /// so renaming that SubSystemType member changes what this property returns.
        /// </summary>
        public override string levelConstraintName
        {
            get { return nameof(Game.Utilities.SubSystemType.CampaignNormal); }
        }

        private ObtainChapterBonusInOneChapterRequest()
        {
        }

        public ObtainChapterBonusInOneChapterRequest(string chapterId)
        {
            this.chapterId = chapterId;
        }


        public override Dorvimex.Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new ObtainChapterBonusInOneChapterRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        /// <summary>
        /// Only chapterId is copied. If decoding fails it keeps its old value, which is null when
        /// the instance comes from CreateInstanceFromString.
        /// </summary>
        public override void Deserialize(string str)
        {
            ObtainChapterBonusInOneChapterRequest request = Core.Photon.Operations.OperationBase.Deserialize< ObtainChapterBonusInOneChapterRequest>(str);
            if (null != request)
            {

                this.chapterId = request.chapterId;
            }
        }
    }




    /// <summary>
    /// Reply to the chapter bonus claim: the result code, the chapter id, the bonus records of this
    /// claim, and the items granted.
    /// </summary>
    [ProtoContract]
    public class ObtainChapterBonusInOneChapterResponse : Dorvimex.Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 79; }
        }

        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public string chapterId;

        /// <summary>
        /// protobuf-net writes an empty list as no entries, so on decoding this initializer again
        /// gives an empty list rather than null.
        /// </summary>
        [ProtoMember(30)]
        public List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime = new List<ChapterBonusAqurieDBEntity>();

        [ProtoMember(40)]
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        private ObtainChapterBonusInOneChapterResponse()
        {
        }

        public ObtainChapterBonusInOneChapterResponse(GameOPResultCode resultCode
            , string chapterId
            , List<ChapterBonusAqurieDBEntity> allBonusRecordInThisTime
            , List<ItemDBEntity> itemList
            )
        {
            this.resultCode = resultCode;
            this.chapterId = chapterId;
            this.allBonusRecordInThisTime = allBonusRecordInThisTime;
            this.itemList = itemList;
        }

        public override Dorvimex.Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new ObtainChapterBonusInOneChapterResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ObtainChapterBonusInOneChapterResponse ret = Core.Photon.Operations.OperationBase.Deserialize<ObtainChapterBonusInOneChapterResponse>(str);
            if (null != ret)
            {
                this.resultCode = ret.resultCode;
                this.chapterId = ret.chapterId;
                this.allBonusRecordInThisTime = ret.allBonusRecordInThisTime;
                this.itemList = ret.itemList;
            }
        }
    }




    /// <summary>
    /// Request under code 39 to refresh the quota of stage id; targetCount is passed on as given
    /// under tag 30.
    /// </summary>
    [ProtoContract]
    public class RefreshCampaignStageQuotaRequest : Dorvimex.Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 39; }
        }

        [ProtoMember(10)]
        public string id;

        /// <summary>
        /// Tags 10 and 30 leave 20 unused here; numbers only need to be unique within the class,
        /// not consecutive.
        /// </summary>
        [ProtoMember(30)]
        public int targetCount;

        
        public override string levelConstraintName
        {
            get { return nameof(SubSystemType.CampaignNormal); }
        }

        private RefreshCampaignStageQuotaRequest()
        {
        }

        public RefreshCampaignStageQuotaRequest(string id, int targetCount)
        {
            this.id = id;
            this.targetCount = targetCount;
        }


        public override Dorvimex.Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new RefreshCampaignStageQuotaRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            RefreshCampaignStageQuotaRequest request = Core.Photon.Operations.OperationBase.Deserialize<RefreshCampaignStageQuotaRequest>(str);
            if (null != request)
            {

                this.id = request.id;
                this.targetCount = request.targetCount;
            }
        }
    }




    /// <summary>
    /// Reply to the quota refresh: the result, the quota record after the refresh, and the
    /// paidDiamond amount.
    /// </summary>
    [ProtoContract]
    public class RefreshCampaignStageQuotaResponse : Dorvimex.Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 39; }
        }

        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public CampaignQuotaDBEntity afterQuotaData;

        [ProtoMember(50)]
        public int paidDiamond;

        private RefreshCampaignStageQuotaResponse()
        {
        }

        /// <summary>
        /// All three values are required; afterQuotaData has no initializer, so passing null leaves
        /// it null after decoding as well.
        /// </summary>
        public RefreshCampaignStageQuotaResponse(GameOPResultCode resultCode, CampaignQuotaDBEntity afterQuotaData, int paidDiamond)
        {
            this.resultCode = resultCode;
            this.afterQuotaData = afterQuotaData;
            this.paidDiamond = paidDiamond;
        }

        public override Dorvimex.Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new RefreshCampaignStageQuotaResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            RefreshCampaignStageQuotaResponse ret = Core.Photon.Operations.OperationBase.Deserialize<RefreshCampaignStageQuotaResponse>(str);
            if (null != ret)
            {
                this.resultCode = ret.resultCode;
                this.afterQuotaData = ret.afterQuotaData;
                this.paidDiamond = ret.paidDiamond;
            }
        }
    }



    /// <summary>
    /// Request under code 38 to sweep stage id sweepCount times, with the isUsingTicket flag
    /// choosing how the sweep is paid for on the receiving side.
    /// </summary>
    [ProtoContract]
    public class SweepCampaignRequest : Dorvimex.Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 38; }
        }

        [ProtoMember(10)]
        public string id;

        [ProtoMember(30)]
        public int sweepCount = 1;

        /// <summary>
        /// IsRequired makes protobuf-net write the flag even when it is false. Without it, false
        /// would be left out as the default value, and the decoded instance would keep the
        /// initializer's true.
        /// </summary>
        [ProtoMember(40, IsRequired = true)]
        public bool isUsingTicket = true;

        
        public override string levelConstraintName
        {
            get { return nameof(Dorvimex.Game.Utilities.SubSystemType.CampaignNormal); }
        }

        private SweepCampaignRequest()
        {
        }

        /// <summary>
        /// The defaults let callers write SweepCampaignRequest(id) for a single sweep with
        /// isUsingTicket true.
        /// </summary>
        public SweepCampaignRequest(string id, bool isUsingTicket = true, int sweepCount = 1)
        {
            this.id = id;
            this.sweepCount = sweepCount;
            this.isUsingTicket = isUsingTicket;
        }


        public override Dorvimex.Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new SweepCampaignRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies all three fields; isUsingTicket arrives as sent because it is always written.
        /// </summary>
        public override void Deserialize(string str)
        {
            SweepCampaignRequest request = Core.Photon.Operations.OperationBase.Deserialize<SweepCampaignRequest>(str);
            if (null != request)
            {

                this.id = request.id;
                this.sweepCount = request.sweepCount;
                this.isUsingTicket = request.isUsingTicket;
            }
        }
    }




    /// <summary>
    /// Reply to a sweep under code 38. It returns the per-drop item lists, merchants, the echoed
    /// sweep settings, energy with its time, and the raid boss record.
    /// </summary>
    [ProtoContract]
    public class SweepCampaignResponse : Dorvimex.Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 38; }
        }

        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public string id = null;

        /// <summary>
        /// Members are declared out of tag order (80, 100, 40, 50, 60, 70, 90). This is harmless
        /// because decoding matches fields by number.
        /// </summary>
        [ProtoMember(80)]
        public float energy;
        
        [ProtoMember(100)]
        public RaidBossDBEntity raidBoss;

        [ProtoMember(40)]
        public List<DropAndSweepItemList> realItems = new List<DropAndSweepItemList>();

        /// <summary>
        /// Same IsRequired reason as in the request: a false value is written, so it does not turn
        /// back into true after decoding.
        /// </summary>
        [ProtoMember(50, IsRequired = true)]
        public bool isUsingTicket = true;

        [ProtoMember(60)]
        public int sweepCount = 1;

        [ProtoMember(70)]
        public List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();

        [ProtoMember(90)]
        public DateTime energyTime = DateTime.MinValue;

        private SweepCampaignResponse()
        { 
        }

        /// <summary>
        /// The argument realGainItems goes into the field realItems. All nine arguments are
        /// required here, raidBoss included, unlike the other responses where raidBoss is optional.
        /// </summary>
        public SweepCampaignResponse(GameOPResultCode resultCode,
            string id,
            List<DropAndSweepItemList> realGainItems,
            List<MerchantDBEntity> merchantList,
            bool isUsingTicket,
            int sweepCount,
            float energy,
            DateTime energyTime,
            RaidBossDBEntity raidBoss)
        {
            this.resultCode = resultCode;
            this.id = id;
            this.realItems = realGainItems;
            this.isUsingTicket = isUsingTicket;
            this.sweepCount = sweepCount;
            this.merchantList = merchantList;
            this.energy = energy;
            this.energyTime = energyTime;
            this.raidBoss = raidBoss;
        }

        public override Dorvimex.Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            SweepCampaignResponse response = new SweepCampaignResponse();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            SweepCampaignResponse ret = Core.Photon.Operations.OperationBase.Deserialize<SweepCampaignResponse>(str);
            if (null != ret)
            {

                this.resultCode = ret.resultCode;
                this.id = ret.id;
                this.realItems = ret.realItems;
                this.isUsingTicket = ret.isUsingTicket;
                this.sweepCount = ret.sweepCount;
                this.merchantList = ret.merchantList;
                this.energy = ret.energy;
                this.energyTime = ret.energyTime;
                this.raidBoss = ret.raidBoss;
            }
        }
    }




    /// <summary>
    /// Reports the outcome of a campaign stage under code 34: stage id, stars, the hero team, the
    /// win flag, raid boss damage and key, co-op details, and a log object.
    /// </summary>
    [ProtoContract]
    public class VictoryCampaignStageRequest : Core.Photon.Operations.RequestBase
    {
        public override byte Code
        {
            get { return 34; }
        }

        [ProtoMember(10)]
        public string id = null;

        [ProtoMember(30)]
        public int star = 0;

        [ProtoMember(40)]
        public HeroTeamDBEntity heroTeam;

        [ProtoMember(50)]
        public bool isWin;
        /// <summary>
        /// Declared long while the constructor parameter is int, so the constructor's default of -1
        /// is widened to -1L.
        /// </summary>
        [ProtoMember(60)]
        public long raidBossDamage;
        [ProtoMember(70)]
        public int raidBossKey = 0;

        [ProtoMember(80)]
        public bool isCoop = false;

        [ProtoMember(90)]
        public bool isHostClient = false;

        /// <summary>
        /// The constructor's null default overwrites this empty list, so coopPlayerList can be null
        /// before serialization. Code that reads it on the sending side must allow for that.
        /// </summary>
        [ProtoMember(100)]
        public List<int> coopPlayerList = new List<int>();

        [ProtoMember(110)]
        public LogCampaignObject logCampaignObject;

        
        public override string levelConstraintName
        {
            get { return nameof(SubSystemType.CampaignNormal); }
        }

        private VictoryCampaignStageRequest()
        { 
        }

        /// <summary>
        /// Only id, star, heroTeam and isWin must be given. The rest default to a solo report
        /// without a raid boss: damage -1, key 0, and isCoop and isHostClient false.
        /// </summary>
        public VictoryCampaignStageRequest(string _id, int star, HeroTeamDBEntity heroTeam, bool isWin, int raidBossDamage = -1, int raidBossKey = 0, bool isCoop = false, bool isHostClient = false, List<int> coopPlayerList = null, LogCampaignObject logCampaignObject = null )
        {
            this.id = _id;
            this.star = star;
            this.heroTeam = heroTeam;
            this.isWin = isWin;
            this.raidBossDamage = raidBossDamage;
            this.raidBossKey = raidBossKey;
            this.isCoop = isCoop;
            this.isHostClient = isHostClient;
            this.coopPlayerList = coopPlayerList;
            this.logCampaignObject = logCampaignObject;
        }

        public override Core.Photon.Operations.RequestBase CreateInstanceFromString(string str)
        {
            var request = new VictoryCampaignStageRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            // Copies all ten fields from the decoded copy, so a new member needs a line here as
            // well as in the constructor.
            VictoryCampaignStageRequest request = Core.Photon.Operations.OperationBase.Deserialize<VictoryCampaignStageRequest>(str);
            if (null != request)
            {
                this.id = request.id;
                this.star = request.star;
                this.heroTeam = request.heroTeam;
                this.isWin = request.isWin;
                this.raidBossDamage = request.raidBossDamage;
                this.raidBossKey = request.raidBossKey;
                this.isCoop = request.isCoop;
                this.isHostClient = request.isHostClient;
                this.coopPlayerList = request.coopPlayerList;
                this.logCampaignObject = request.logCampaignObject;
            }
        }
    }




    /// <summary>
    /// Reply to the stage result under code 34: the result, the stage id, the loot and merchant
    /// lists, energy with its time, and raidBoss when one applies.
    /// </summary>
    [ProtoContract]
    public class VictoryCampaignStageResponse : Dorvimex.Core.Photon.Operations.ResponseBase
    {
        public override byte Code
        {
            get { return 34; }
        }

        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        [ProtoMember(20)]
        public string id = null;

        [ProtoMember(40)]
        public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();

        [ProtoMember(50)]
        public List<MerchantDBEntity> merchantList = new List<MerchantDBEntity>();

        [ProtoMember(60)]  // nullable / maybe not exist
        public RaidBossDBEntity raidBoss;

        [ProtoMember(70)]
        public float energy;

        [ProtoMember(80)]
        public DateTime energyTime = DateTime.MinValue;

        private VictoryCampaignStageResponse()
        { 
        }

        /// <summary>
        /// raidBoss defaults to null, so callers with no raid boss can leave out the last argument.
        /// </summary>
        public VictoryCampaignStageResponse(GameOPResultCode resultCode, string _id, List<ItemDBEntity> gainItemList, List<MerchantDBEntity> merchantList, float energy, DateTime energyTime, RaidBossDBEntity raidBoss = null)
        {
            this.resultCode = resultCode;

            this.id = _id;

            this.gainItemList = gainItemList;
            this.merchantList = merchantList;
            this.energy = energy;
            this.energyTime = energyTime;

            this.raidBoss = raidBoss;
        }

        public override Dorvimex.Core.Photon.Operations.ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new VictoryCampaignStageResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return Core.Photon.Operations.OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            // Same copy-across pattern. A null decode leaves the instance as the private
            // constructor made it: empty lists, energy 0 and energyTime at DateTime.MinValue.
            VictoryCampaignStageResponse ret = Core.Photon.Operations.OperationBase.Deserialize<VictoryCampaignStageResponse>(str);
            if (null != ret)
            {
                this.resultCode = ret.resultCode;

                this.id = ret.id;
                this.gainItemList = ret.gainItemList;
                this.merchantList = ret.merchantList;
                this.energy = ret.energy;
                this.energyTime = ret.energyTime;

                this.raidBoss = ret.raidBoss;
            }
        }
    }
}
