/*
 * Asks the server for leaderboard data under operation code 60, the code GetLeaderBoardResponse
 * also uses. It carries a LeaderBoardType, a from/to pair and an excelId, each on its own protobuf
 * tag. Its level constraint name is SubSystemType.BuyEnergy. CreateInstanceFromString rebuilds an
 * instance from a string and relies on Deserialize to copy all four fields.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetLeaderBoardRequest : RequestBase
    {
        [ProtoBuf.ProtoMember(10)]
        public LeaderBoardType leaderBoardType;
        /// <summary>
        /// from and to are passed through unchanged. Nothing in this class checks their order or
        /// range, so a request with from greater than to is sent as is.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        public int from;
        [ProtoBuf.ProtoMember(30)]
        public int to;
        [ProtoBuf.ProtoMember(40)]
        public int excelId;
        GetLeaderBoardRequest() { }

        public GetLeaderBoardRequest(LeaderBoardType leaderBoardType, int from, int to, int excelId)
        {
            this.leaderBoardType = leaderBoardType;
            this.from = from;
            this.to = to;
            this.excelId = excelId;
        }

        public override byte Code { get { return 60; } }

        /// <summary>
        /// The constraint is the enum member's name as a string, so renaming BuyEnergy changes what
        /// this property returns.
        /// </summary>
        public override string levelConstraintName { get { return SubSystemType.BuyEnergy.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetLeaderBoardRequest instance = new GetLeaderBoardRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize() // 해당 class 상속하는 인자 가지고, 문자열로 변형시킴
        {
            return Serialize<GetLeaderBoardRequest>(this);
        }

        public override void Deserialize(string str)// 문자열을 역직렬화시킴. 각 서브 클래스 별로 처리하도록 밑에 처리 루틴
        {
            GetLeaderBoardRequest temp = Deserialize<GetLeaderBoardRequest>(str);
            if (temp != null)
            {
                this.leaderBoardType = temp.leaderBoardType;
                this.from = temp.from;
                this.to = temp.to;
                this.excelId = temp.excelId;
            }
        }
    }
}
