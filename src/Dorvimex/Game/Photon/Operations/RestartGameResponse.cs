/*
 * Carries the GameOPResultCode for operation code 10 on protobuf tag 10. The sender serializes an
 * instance made with the public constructor. The receiver rebuilds it through
 * CreateInstanceFromString, which starts from the private empty constructor.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class RestartGameResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        RestartGameResponse() { }

        public RestartGameResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        /// <summary>
        /// Code 10 identifies the operation and is unrelated to protobuf tag 10 on resultCode,
        /// which only labels the field inside the message.
        /// </summary>
        public override byte Code { get { return 10; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RestartGameResponse instance = new RestartGameResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<RestartGameResponse>(this);
        }

        public override void Deserialize(string str)
        {
            RestartGameResponse temp = Deserialize<RestartGameResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
