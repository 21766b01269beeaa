/*
 * Sends one integer from client to server under operation code 64, the same code
 * ChangeTutorialFlagResponse uses. The sender builds a message with the public constructor and
 * turns it into a string with Serialize. The receiver rebuilds it with CreateInstanceFromString,
 * which fills an empty instance through Deserialize.
 */
using Dorvimex.Core.Photon.Operations;	
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class ChangeTutorialFlagRequest : RequestBase
    {
        /// <summary>
        /// Protobuf tag 10 identifies this field inside the message, so changing the number breaks
        /// exchange with peers built on the old tag.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public int value;

        ChangeTutorialFlagRequest() { }

        public ChangeTutorialFlagRequest(int value)
        {
            this.value = value;
        }

        public override byte Code { get { return 64; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            ChangeTutorialFlagRequest instance = new ChangeTutorialFlagRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<ChangeTutorialFlagRequest>(this);
        }

        public override void Deserialize(string str)
        {
            ChangeTutorialFlagRequest temp = Deserialize<ChangeTutorialFlagRequest>(str);
            // When the helper yields null, value keeps what it already held, which for a fresh
            // instance is 0.
            if (temp != null)
            {
                this.value = temp.value;
            }
        }
    }
}
