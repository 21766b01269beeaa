/*
 * Carries a result code and the leaders, with each partial player record mapped to a hero entity.
 * Conversion to and from a string follows the shared pattern of private constructor, Deserialize
 * and base helpers.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetLeaderListResponse : ResponseBase {
    private GetLeaderListResponse() : base() {}

    public GetLeaderListResponse(GameOPResultCode resultCode, Dictionary<PlayerPartialData, HeroDBEntity> leaderList) {
      this.resultCode = resultCode;
      this.leaderList = leaderList;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetLeaderListOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      GetLeaderListResponse tempInstance = new GetLeaderListResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetLeaderListResponse tempObject = Deserialize<GetLeaderListResponse>(str) as GetLeaderListResponse;
      if (tempObject != null) {
        resultCode = tempObject.resultCode;
        leaderList = tempObject.leaderList;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode resultCode;

    /// <summary>
    /// Unlike the other collection fields in these messages, this map has no initializer, so it is
    /// null on a fresh instance until the constructor or a successful Deserialize sets it.
    /// </summary>
    [ProtoMember(20)]
    public Dictionary<PlayerPartialData, HeroDBEntity> leaderList;
  }
}
