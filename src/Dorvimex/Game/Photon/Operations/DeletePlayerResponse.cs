/*
 * Carries the reply to a player deletion, holding only the result code under tag 10. It shares
 * DeletePlayerOperation with the request. Deserialize copies the code from a temporary parsed
 * instance when one of this type comes back.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class DeletePlayerResponse : ResponseBase {
    private DeletePlayerResponse() : base() {}

    public DeletePlayerResponse(GameOPResultCode resultCode) {
      this.resultCode = resultCode;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.DeletePlayerOperation; }
    }

    /// <summary>
    /// Gets an empty instance from the private constructor, which Deserialize then fills.
    /// </summary>
    public override ResponseBase CreateInstanceFromString(string str) {
      DeletePlayerResponse tempInstance = new DeletePlayerResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      DeletePlayerResponse tempObject = Deserialize<DeletePlayerResponse>(str) as DeletePlayerResponse;
      if (tempObject != null) {
        this.resultCode = tempObject.resultCode;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode resultCode;
  }
}
