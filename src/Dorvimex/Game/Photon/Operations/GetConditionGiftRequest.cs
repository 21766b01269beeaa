/*
 * Asks for condition gifts for the player given by playerKey, under GetConditionGiftOperation and
 * with no level constraint. CreateInstanceFromString and Deserialize restore the key from a string
 * through a private empty instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetConditionGiftRequest : RequestBase {
    private GetConditionGiftRequest() : base() {}

    public GetConditionGiftRequest(int playerKey) {
      this.playerKey = playerKey;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetConditionGiftOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.NoConstraint.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      GetConditionGiftRequest tempInstance = new GetConditionGiftRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetConditionGiftRequest tempObject = Deserialize<GetConditionGiftRequest>(str) as GetConditionGiftRequest;
      // If parsing fails, playerKey keeps its current value, which is zero on a fresh instance.
      if (tempObject != null) {
        playerKey = tempObject.playerKey;
      }
    }

    [ProtoMember(10)]
    public int playerKey;
  }
}
