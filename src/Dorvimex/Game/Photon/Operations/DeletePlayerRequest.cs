/*
 * Asks to delete a player, identified by a player key and a server id, both plain ints.
 * Serialization goes through the base type's helpers, and CreateInstanceFromString rebuilds an
 * instance from a string in the same way as the other operation messages.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class DeletePlayerRequest : RequestBase {
        private DeletePlayerRequest() : base() {}

        /// <summary>
        /// The parameter playerkey is stored in playerKey; neither value is checked here, so zero
        /// or negative ids pass through.
        /// </summary>
        public DeletePlayerRequest(int playerkey, int serverId) {
            this.playerKey = playerkey;
            this.serverId = serverId;
        }

        public override byte Code
        {
          get { return (byte)PhotonOperationCode.DeletePlayerOperation; }
        }

        public override string levelConstraintName
        {
          get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
          DeletePlayerRequest tempInstance = new DeletePlayerRequest();
          tempInstance.Deserialize(str);

          return tempInstance;
        }

        public override string Serialize()
        {
          return Serialize(this);
        }

        public override void Deserialize(string str)
        {
          DeletePlayerRequest tempObject = Deserialize<DeletePlayerRequest>(str) as DeletePlayerRequest;
          // Both ids are copied together; if parsing fails, a fresh instance keeps zero in both.
          if (tempObject != null) {
            this.playerKey = tempObject.playerKey;
            this.serverId = tempObject.serverId;
          }
        }

        [ProtoMember(10)]
        public int playerKey;

        [ProtoMember(20)]
        public int serverId;
    }//end with Class
}
