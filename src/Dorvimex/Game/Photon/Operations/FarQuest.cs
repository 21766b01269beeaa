/*
 * Defines the wire messages for four far quest operation codes: finish, open chest, refresh and
 * start check. Each request reports "FarQuestPage" as its level constraint name, and each response
 * pairs a GameOPResultCode with returned data. The start-check and finish pairs send a
 * FarQuestFightData in both directions. The refresh response returns key-sorted enemy and chest
 * tables together with a refresh quota and a rank id. CreateInstanceFromString builds a blank
 * instance, and Deserialize copies fields from the object OperationBase.Deserialize returns when
 * that object is not null.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// Request sending a FarQuestFightData under tag 10. The field starts as a new instance, so a
    /// blank request holds an object rather than null.
    /// </summary>
    [ProtoContract]
    public class FinishFarQuestRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public FarQuestFightData fightData = new FarQuestFightData();

        private FinishFarQuestRequest() { }
        /// <summary>
        /// Keeps the caller's FarQuestFightData object by reference, so later changes to it affect
        /// this request.
        /// </summary>
        public FinishFarQuestRequest(FarQuestFightData fightData)
        {
            this.fightData = fightData;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.FinishFarQuestOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.FarQuestPage.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new FinishFarQuestRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// On a non-null decode, the decoded fightData object replaces the current one; otherwise
        /// the initializer instance remains.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<FinishFarQuestRequest>(str);
            if (op != null)
            {
                this.fightData = op.fightData;
            }
        }
    }

    /// <summary>
    /// Response for FinishFarQuestOperation, returning a result code with the same
    /// FarQuestFightData type the request sends.
    /// </summary>
    [ProtoContract]
    public class FinishFarQuestResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        [ProtoMemberAttribute(20)]
        public FarQuestFightData fightData = new FarQuestFightData();

        private FinishFarQuestResponse() { }
        public FinishFarQuestResponse(GameOPResultCode result, FarQuestFightData fightData)
        {
            this.result = result;
            this.fightData = fightData;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.FinishFarQuestOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new FinishFarQuestResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies result and fightData together from the decoded object.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<FinishFarQuestResponse>(str);
            if (op != null)
            {
                this.result = op.result;
                this.fightData = op.fightData;
            }
        }
    }

    /// <summary>
    /// Request whose only field is an int progress value under tag 10, which is 0 in a blank
    /// instance.
    /// </summary>
    [ProtoContract]
    public class OpenFarQuestChestRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public int farQuestChestProgress;

        private OpenFarQuestChestRequest() { }
        public OpenFarQuestChestRequest(int farQuestChestProgress)
        {
            this.farQuestChestProgress = farQuestChestProgress;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.OpenFarQuestChestOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.FarQuestPage.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new OpenFarQuestChestRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Leaves farQuestChestProgress unchanged when decoding returns null.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<OpenFarQuestChestRequest>(str);
            if (op != null)
            {
                this.farQuestChestProgress = op.farQuestChestProgress;
            }
        }
    }

    /// <summary>
    /// Request declaring no tagged fields; its operation code and level constraint are its only
    /// content.
    /// </summary>
    [ProtoContract]
    public class RefreshFarQuestRequest : RequestBase
    {
        private RefreshFarQuestRequest() { }
        public RefreshFarQuestRequest(int dummy)
        {
        }

        /// <summary>
        /// Returns the same byte as RefreshFarQuestResponse.Code, pairing the two messages.
        /// </summary>
        public override byte Code
        {
            get { return (byte)PhotonOperationCode.RefreshFarQuestOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.FarQuestPage.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new RefreshFarQuestRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<RefreshFarQuestRequest>(str);
            if (op != null)
            {
            }
        }
    }

    /// <summary>
    /// Response whose tags do not follow declaration order: result 10, enemy table 20, chest table
    /// 30, quota 40, rank id 50. Protobuf matches fields by tag, so reordering declarations is
    /// harmless but renumbering breaks existing strings.
    /// </summary>
    [ProtoContract]
    public class RefreshFarQuestResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        [ProtoMemberAttribute(40)]
        public int refreshQuota;

        /// <summary>
        /// No initializer, so farQuestRankId stays null in a blank instance unless set.
        /// </summary>
        [ProtoMemberAttribute(50)]
        public string farQuestRankId;

        /// <summary>
        /// SortedDictionary orders entries by key. Entries inserted with keys 5, 1 and 2 iterate as
        /// 1, 2, 5.
        /// </summary>
        [ProtoMemberAttribute(20)]
        public SortedDictionary<int, FarQuestEnemyDBEntity> farQuestEnemyTable = new SortedDictionary<int, FarQuestEnemyDBEntity>();

        [ProtoMemberAttribute(30)]
        public SortedDictionary<int, FarQuestChestDBEntity> farQuestChestTable = new SortedDictionary<int, FarQuestChestDBEntity>();

        private RefreshFarQuestResponse() { }
        /// <summary>
        /// Parameter order differs from tag order: both tables come before refreshQuota and
        /// farQuestRankId.
        /// </summary>
        public RefreshFarQuestResponse(GameOPResultCode result, SortedDictionary<int, FarQuestEnemyDBEntity> farQuestEnemyTable, SortedDictionary<int, FarQuestChestDBEntity> farQuestChestTable, int refreshQuota, string farQuestRankId)
        {
            this.result = result;
            this.farQuestEnemyTable = farQuestEnemyTable;
            this.farQuestChestTable = farQuestChestTable;
            this.refreshQuota = refreshQuota;
            this.farQuestRankId = farQuestRankId;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.RefreshFarQuestOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new RefreshFarQuestResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Replaces all five fields from the decoded object; the decoded tables are adopted whole
        /// rather than merged.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<RefreshFarQuestResponse>(str);
            if (op != null)
            {
                this.result = op.result;
                this.farQuestEnemyTable = op.farQuestEnemyTable;
                this.farQuestChestTable = op.farQuestChestTable;
                this.refreshQuota = op.refreshQuota;
                this.farQuestRankId = op.farQuestRankId;
            }
        }
    }

    /// <summary>
    /// Request with the same shape as FinishFarQuestRequest, but sent under
    /// StartCheckFarQuestOperation.
    /// </summary>
    [ProtoContract]
    public class StartCheckFarQuestRequest : RequestBase
    {
        [ProtoMemberAttribute(10)]
        public FarQuestFightData fightData = new FarQuestFightData();

        private StartCheckFarQuestRequest() { }
        public StartCheckFarQuestRequest(FarQuestFightData fightData)
        {
            this.fightData = fightData;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.StartCheckFarQuestOperation; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.FarQuestPage.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var op = new StartCheckFarQuestRequest();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<StartCheckFarQuestRequest>(str);
            if (op != null)
            {
                this.fightData = op.fightData;
            }
        }
    }

    /// <summary>
    /// Response for the start-check code, pairing a result with FarQuestFightData under tags 10 and
    /// 20.
    /// </summary>
    [ProtoContract]
    public class StartCheckFarQuestResponse : ResponseBase
    {
        [ProtoMemberAttribute(10)]
        public GameOPResultCode result;

        [ProtoMemberAttribute(20)]
        public FarQuestFightData fightData = new FarQuestFightData();

        private StartCheckFarQuestResponse() { }
        public StartCheckFarQuestResponse(GameOPResultCode result, FarQuestFightData fightData)
        {
            this.result = result;
            this.fightData = fightData;
        }

        public override byte Code
        {
            get { return (byte)PhotonOperationCode.StartCheckFarQuestOperation; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var op = new StartCheckFarQuestResponse();
            op.Deserialize(str);
            return op;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies result and fightData only when decoding returns an object.
        /// </summary>
        public override void Deserialize(string str)
        {
            var op = OperationBase.Deserialize<StartCheckFarQuestResponse>(str);
            if (op != null)
            {
                this.result = op.result;
                this.fightData = op.fightData;
            }
        }
    }
}
