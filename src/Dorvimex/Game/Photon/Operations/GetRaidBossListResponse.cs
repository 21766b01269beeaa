/*
 * Returns the raid boss list for operation code 102 as a result code plus a List of
 * RaidBossDBEntity. An instance built by CreateInstanceFromString starts with an empty list from
 * the field initializer. Deserialize then replaces that list with the decoded one.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetRaidBossListResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// The initializer keeps this non-null on a fresh instance. The public constructor,
        /// however, assigns the caller's reference directly, so passing null leaves the field null.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        public List<RaidBossDBEntity> raidBossList = new List<RaidBossDBEntity>();
        GetRaidBossListResponse() { }

        public GetRaidBossListResponse(GameOPResultCode resultCode, List<RaidBossDBEntity> raidBossList)
        {
            this.resultCode = resultCode;
            this.raidBossList = raidBossList;
        }

        public override byte Code { get { return 102; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetRaidBossListResponse instance = new GetRaidBossListResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetRaidBossListResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetRaidBossListResponse temp = Deserialize<GetRaidBossListResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
                this.raidBossList = temp.raidBossList;
            }
        }
    }
}
