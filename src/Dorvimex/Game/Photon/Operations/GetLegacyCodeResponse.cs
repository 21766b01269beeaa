/*
 * Carries a result code and a legacy code string under GetLegacyCodeOperation.
 * CreateInstanceFromString restores both from a string through a private empty instance and
 * Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetLegacyCodeResponse : ResponseBase {
    private GetLegacyCodeResponse() : base() {}

    public GetLegacyCodeResponse(GameOPResultCode resultCode, string legacyCode) {
      this.resultCode = resultCode;
      this.legacyCode = legacyCode;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetLegacyCodeOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      GetLegacyCodeResponse tempInstance = new GetLegacyCodeResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetLegacyCodeResponse tempObject = Deserialize<GetLegacyCodeResponse>(str) as GetLegacyCodeResponse;
      if (tempObject != null) {
        resultCode = tempObject.resultCode;
        legacyCode = tempObject.legacyCode;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode resultCode;

    /// <summary>
    /// Starts as an empty string and is replaced only by the constructor or a successful parse, so
    /// it may hold null if either one supplies null.
    /// </summary>
    [ProtoMember(20)]
    public string legacyCode = string.Empty;
  }
}
