/*
 * Carries one integer, startOPId, as a protobuf contract under response code 6.
 * CreateInstanceFromString rebuilds it from a string by creating an empty instance and letting
 * Deserialize copy the decoded field into it.
 */
using ProtoBuf;

namespace Dorvimex.Core.Photon.Operations
{
    [ProtoContract]
    public class FailSequenceResponse : ResponseBase
    {
        [ProtoMember(10)] public int startOPId;

        private FailSequenceResponse()
        {
        }

        public FailSequenceResponse(int startOPId)
        {
            this.startOPId = startOPId;
        }

        public override byte Code
        {
            get { return 6; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            FailSequenceResponse inst = new FailSequenceResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<FailSequenceResponse>(this);
        }

        public override void Deserialize(string str)
        {
            FailSequenceResponse obj = Deserialize<FailSequenceResponse>(str);

            // A null result from the decode helper leaves startOPId at its current value, which is
            // 0 on an instance fresh from CreateInstanceFromString.
            if (obj != null)
            {
                this.startOPId = obj.startOPId;
            }
        }
    }
}
