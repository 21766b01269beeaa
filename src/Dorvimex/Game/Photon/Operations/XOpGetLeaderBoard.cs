/*
 * Request and response for code 123. The request sends an xopId. The response returns a
 * GameOPResultCode, that xopId, an excelId, leaderboard records keyed by int in a
 * SortedDictionary, and a separate record named selfRecord. Both are protobuf contracts sent as
 * strings by Serialize and rebuilt through CreateInstanceFromString, which creates an empty
 * instance for Deserialize to fill. Unlike the other requests here, this one reports
 * SubSystemType.BuyEnergy as its level constraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpGetLeaderBoardRequest : RequestBase
    {
        [ProtoMember(10)] public int xopId;

        private XOpGetLeaderBoardRequest()
        {
        }

        public XOpGetLeaderBoardRequest(int xopId)
        {
            this.xopId = xopId;
        }

        public override byte Code
        {
            get { return 123; }
        }

        public override string levelConstraintName
        {
            // Returns the enum name "BuyEnergy", not the "NoConstraint" the other requests return.
            get { return SubSystemType.BuyEnergy.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpGetLeaderBoardRequest inst = new XOpGetLeaderBoardRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpGetLeaderBoardRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpGetLeaderBoardRequest obj = Deserialize<XOpGetLeaderBoardRequest>(str);

            if (obj != null)
            {
                this.xopId = obj.xopId;
            }
        }
    }

    [ProtoContract]
    public class XOpGetLeaderBoardResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public int xopId;
        /// <summary>
        /// An extra int that the request does not send, placed at tag 25 between xopId and the
        /// records.
        /// </summary>
        [ProtoMember(25)] public int excelId;
        /// <summary>
        /// SortedDictionary keeps entries in ascending int key order. After decode, enumeration
        /// walks keys such as 1, 2, 3 in that order, whatever order they arrived in.
        /// </summary>
        [ProtoMember(30)] public SortedDictionary<int, XOperation_LeaderBoard_Record> rankRecords = new SortedDictionary<int, XOperation_LeaderBoard_Record>();
        /// <summary>
        /// Starts as a new record, so an instance made by the private constructor always has one
        /// even when the message omits the member.
        /// </summary>
        [ProtoMember(40)] public XOperation_LeaderBoard_Record selfRecord = new XOperation_LeaderBoard_Record();

        private XOpGetLeaderBoardResponse()
        {
        }


        public XOpGetLeaderBoardResponse(GameOPResultCode resultCode, int xopId, int excelId, SortedDictionary<int, XOperation_LeaderBoard_Record> rankRecords, XOperation_LeaderBoard_Record selfRecord)
        {
            this.resultCode = resultCode;
            this.xopId = xopId;
            this.excelId = excelId;
            this.rankRecords = rankRecords;
            this.selfRecord = selfRecord;
        }

        public override byte Code
        {
            get { return 123; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            XOpGetLeaderBoardResponse inst = new XOpGetLeaderBoardResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<XOpGetLeaderBoardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            XOpGetLeaderBoardResponse obj = Deserialize<XOpGetLeaderBoardResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.xopId = obj.xopId;
                this.excelId = obj.excelId;
                // Takes the sorted dictionary built during decode, keeping its key order.
                this.rankRecords = obj.rankRecords;
                this.selfRecord = obj.selfRecord;
            }
        }
    }
}
