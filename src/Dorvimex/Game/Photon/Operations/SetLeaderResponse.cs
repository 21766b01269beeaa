/*
 * Carries the GameOPResultCode for operation code 114 under protobuf tag 10.
 * CreateInstanceFromString builds an empty instance through the private constructor and lets
 * Deserialize copy resultCode from the decoded temporary. A null decode leaves the default in
 * place.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class SetLeaderResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        SetLeaderResponse() { }

        public SetLeaderResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        /// <summary>
        /// SetLeaderRequest and this type both return 114 from Code.
        /// </summary>
        public override byte Code { get { return 114; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SetLeaderResponse instance = new SetLeaderResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<SetLeaderResponse>(this);
        }

        public override void Deserialize(string str)
        {
            SetLeaderResponse temp = Deserialize<SetLeaderResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
