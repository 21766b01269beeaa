/*
 * Returns a GameOPResultCode for test operation code 199, the same code ServerOPTestRequest sends.
 * Serialize and CreateInstanceFromString form the round trip. Serialize encodes this instance
 * through the base helper, and CreateInstanceFromString builds an empty instance and fills
 * resultCode from the decoded copy.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class ServerOPTestResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        ServerOPTestResponse() { }

        public ServerOPTestResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code { get { return 199; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ServerOPTestResponse instance = new ServerOPTestResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<ServerOPTestResponse>(this);
        }

        public override void Deserialize(string str)
        {
            ServerOPTestResponse temp = Deserialize<ServerOPTestResponse>(str);
            // A null decode leaves resultCode unchanged, which for a fresh instance is the enum's
            // zero value.
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
