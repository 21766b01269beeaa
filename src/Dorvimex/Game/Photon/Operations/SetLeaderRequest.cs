/*
 * Sends one heroId on tag 10 under operation code 114, and SetLeaderResponse answers on the same
 * code. The level constraint name is SubSystemType.NoConstraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class SetLeaderRequest : RequestBase
    {
        /// <summary>
        /// heroId is passed through without any check. A fresh instance whose decode yields null
        /// keeps 0 here.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public int heroId;
        SetLeaderRequest() { }

        public SetLeaderRequest(int heroId)
        {
            this.heroId = heroId;
        }

        public override byte Code { get { return 114; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            SetLeaderRequest instance = new SetLeaderRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<SetLeaderRequest>(this);
        }

        public override void Deserialize(string str)
        {
            SetLeaderRequest temp = Deserialize<SetLeaderRequest>(str);
            if (temp != null)
            {
                this.heroId = temp.heroId;
            }
        }
    }
}
