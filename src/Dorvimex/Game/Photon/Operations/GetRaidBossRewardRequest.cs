/*
 * Sends a raidBossKey on tag 10 under operation code 103, and GetRaidBossRewardResponse answers on
 * the same code. The level constraint name is the string of SubSystemType.NoConstraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetRaidBossRewardRequest : RequestBase
    {
        /// <summary>
        /// No range check is made here. A key of 0 is sent as is, and 0 is also what a fresh
        /// instance keeps when its decode yields null.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public int raidBossKey;
        GetRaidBossRewardRequest() { }

        public GetRaidBossRewardRequest(int raidBossKey)
        {
            this.raidBossKey = raidBossKey;
        }

        public override byte Code { get { return 103; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetRaidBossRewardRequest instance = new GetRaidBossRewardRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetRaidBossRewardRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetRaidBossRewardRequest temp = Deserialize<GetRaidBossRewardRequest>(str);
            if (temp != null)
            {
                this.raidBossKey = temp.raidBossKey;
            }
        }
    }
}
