/*
 * Returns the outcome of operation 64 as a single GameOPResultCode, matching the code
 * ChangeTutorialFlagRequest uses. The sender serializes an instance built with the public
 * constructor. The receiver calls CreateInstanceFromString, which starts from the private empty
 * constructor and copies in the decoded field.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class ChangeTutorialFlagResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode resultCode;

        ChangeTutorialFlagResponse() { }

        public ChangeTutorialFlagResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code { get { return 64; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            ChangeTutorialFlagResponse instance = new ChangeTutorialFlagResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<ChangeTutorialFlagResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // When the helper yields null, resultCode is left as it was, which for a fresh
            // instance is the enum's zero value.
            ChangeTutorialFlagResponse temp = Deserialize<ChangeTutorialFlagResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
            }
        }
    }
}
