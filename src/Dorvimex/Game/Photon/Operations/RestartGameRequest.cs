/*
 * Asks to restart the game with no payload; only the RestartGameOperation code and the
 * NoConstraint level name tell it apart.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RestartGameRequest : RequestBase {
        private RestartGameRequest() : base() {}

        /// <summary>
        /// The int argument is not stored; the constructor lets outside code create an instance,
        /// since the parameterless one is private.
        /// </summary>
        public RestartGameRequest(int dummy) {
        }

        public override byte Code
        {
          get { return (byte)PhotonOperationCode.RestartGameOperation; }
        }

        public override string levelConstraintName
        {
          get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
          RestartGameRequest tempInstance = new RestartGameRequest();
          tempInstance.Deserialize(str);

          return tempInstance;
        }

        public override string Serialize()
        {
          return Serialize(this);
        }

        public override void Deserialize(string str)
        {
          // The string is still parsed, but with no fields there is nothing to copy from the
          // result.
          RestartGameRequest tempObject = Deserialize<RestartGameRequest>(str) as RestartGameRequest;
          if (tempObject != null) {
          }
        }
    }//end with Class
}
