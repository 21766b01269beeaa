/*
 * Reports the result of operation 67 as one GameOPResultCode under protobuf tag 10. Serialize and
 * CreateInstanceFromString form a round trip through the base class's generic helpers: a string
 * produced by one is turned back into an instance by the other.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class CustomLogResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;
        CustomLogResponse() { }

        public CustomLogResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code { get { return 67; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            CustomLogResponse instance = new CustomLogResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<CustomLogResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // The decode yields a separate temporary object and only its resultCode is kept. A
            // null result leaves this instance unchanged.
            CustomLogResponse temp = Deserialize<CustomLogResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
