/*
 * Returns the result of operation code 103 with a list of ItemDBEntity rewards. The list starts
 * empty from its initializer. The public constructor and Deserialize both replace it by reference,
 * so the response holds the same list object the caller or decoder supplied.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetRaidBossRewardResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Tags 10 and 20 fix the wire layout. Adding a field needs a new, unused tag so that
        /// messages in the existing layout still decode.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        public List<ItemDBEntity> rewardList = new List<ItemDBEntity>();
        GetRaidBossRewardResponse() { }

        public GetRaidBossRewardResponse(GameOPResultCode resultCode, List<ItemDBEntity> rewardList)
        {
            this.resultCode = resultCode;
            this.rewardList = rewardList;
        }

        public override byte Code { get { return 103; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetRaidBossRewardResponse instance = new GetRaidBossRewardResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetRaidBossRewardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetRaidBossRewardResponse temp = Deserialize<GetRaidBossRewardResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
                this.rewardList = temp.rewardList;
            }
        }
    }
}
