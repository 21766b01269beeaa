/*
 * Carries the reply to a picture change, holding only a result code. It uses the same operation
 * code as the request, and CreateInstanceFromString fills a privately constructed instance from a
 * string.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ChangePlayerPicResponse : ResponseBase {
    private ChangePlayerPicResponse() : base() {}

    public ChangePlayerPicResponse(GameOPResultCode result) {
      this.result = result;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ChangePlayerPicOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      ChangePlayerPicResponse tempInstance = new ChangePlayerPicResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      ChangePlayerPicResponse tempObject = Deserialize<ChangePlayerPicResponse>(str) as ChangePlayerPicResponse;
      // If parsing yields nothing of this type, result keeps its prior value, which for an
      // instance from CreateInstanceFromString is the enum's zero value.
      if (tempObject != null) {
        result = tempObject.result;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode result;
  }
}
