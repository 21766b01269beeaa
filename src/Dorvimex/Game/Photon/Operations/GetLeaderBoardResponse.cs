/*
 * Returns leaderboard data for operation code 60 in six fields. They are a result code, the board
 * type, a list of int/PlayerDBEntity tuples, a single tuple of the same shape named urData,
 * excelId, and a dictionary of int/string tuples keyed by int. leaderBoardType and excelId share
 * names and types with GetLeaderBoardRequest's fields. Serialize and Deserialize carry all six
 * fields through the base class's generic helpers.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetLeaderBoardResponse : ResponseBase
    {
        /// <summary>
        /// resultCode sits on tag 5, below the other fields' tags. Protobuf tags only need to be
        /// unique within the contract, so their numeric order does not matter on the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public GameOPResultCode resultCode;
        [ProtoBuf.ProtoMember(10)]
        public LeaderBoardType leaderBoardType;
        [ProtoBuf.ProtoMember(20)]
        public List<DorvimexTuple<int, PlayerDBEntity>> targetData = new List<DorvimexTuple<int, PlayerDBEntity>>();
        /// <summary>
        /// urData has no initializer, so it is null on an instance from the private constructor
        /// until Deserialize or the public constructor sets it. targetData and targetGuildData, by
        /// contrast, start empty.
        /// </summary>
        [ProtoBuf.ProtoMember(30)]
        public DorvimexTuple<int, PlayerDBEntity> urData;
        [ProtoBuf.ProtoMember(40)]
        public int excelId;
        [ProtoBuf.ProtoMember(50)]
        public Dictionary<int, DorvimexTuple<int, string>> targetGuildData = new Dictionary<int, DorvimexTuple<int, string>>(); 
        GetLeaderBoardResponse() { }

        public GetLeaderBoardResponse(GameOPResultCode resultCode, LeaderBoardType leaderBoardType, List<DorvimexTuple<int, PlayerDBEntity>> targetData, DorvimexTuple<int,PlayerDBEntity> urData, int excelId, Dictionary<int, DorvimexTuple<int, string>> targetGuildData)
        {
            this.resultCode = resultCode;
            this.leaderBoardType = leaderBoardType;
            this.targetData = targetData;
            this.urData = urData;
            this.excelId = excelId;
            this.targetGuildData = targetGuildData;
        }

        public override byte Code { get { return 60; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetLeaderBoardResponse instance = new GetLeaderBoardResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetLeaderBoardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetLeaderBoardResponse temp = Deserialize<GetLeaderBoardResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
                this.leaderBoardType = temp.leaderBoardType;
                // The list and dictionary are taken by reference from the decoded temporary. They
                // replace the empty collections that the field initializers created.
                this.targetData = temp.targetData;
                this.urData = temp.urData;
                this.excelId = temp.excelId;
                this.targetGuildData = temp.targetGuildData;
            }
        }
    }
}
