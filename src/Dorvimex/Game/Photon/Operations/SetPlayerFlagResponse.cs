/*
 * Returns the GameOPResultCode of operation code 59 on tag 10. The sender builds it with the
 * public constructor and calls Serialize. The receiver calls CreateInstanceFromString, which uses
 * the private parameterless constructor to get an empty instance before Deserialize copies in
 * resultCode.
 */
using Dorvimex.Core.Photon.Operations;	
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class SetPlayerFlagResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        SetPlayerFlagResponse() { }

        public SetPlayerFlagResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code { get { return 59; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            SetPlayerFlagResponse instance = new SetPlayerFlagResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<SetPlayerFlagResponse>(this);
        }

        public override void Deserialize(string str)
        {
            SetPlayerFlagResponse temp = Deserialize<SetPlayerFlagResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
