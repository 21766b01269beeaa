/*
 * Carries the player's full data: the PlayerData object, a set of PlayerDataType values of the
 * same type as the request's exclusion set, an XWholeDatas block, and a map from partial player
 * data to a hero entity. The constructor supplies every part, and CreateInstanceFromString
 * restores them from a string through Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetAllDataResponse : ResponseBase {
    private GetAllDataResponse() : base() {}

    public GetAllDataResponse(
        PlayerData playerData,
        HashSet<PlayerDataType> ignoreDataType,
        XWholeDatas xWholeData,
        Dictionary<PlayerPartialData, HeroDBEntity> friendList) {
      this.playerData = playerData;
      this.ignoreDataType = ignoreDataType;
      this.xWholeData = xWholeData;
      this.friendList = friendList;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetAllDataOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      GetAllDataResponse tempInstance = new GetAllDataResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetAllDataResponse tempObject = Deserialize<GetAllDataResponse>(str) as GetAllDataResponse;
      // All four references are taken from the parsed copy. playerData has no initializer, so on a
      // fresh instance whose parse fails it stays null while the collections stay empty.
      if (tempObject != null) {
        playerData = tempObject.playerData;
        ignoreDataType = tempObject.ignoreDataType;
        xWholeData = tempObject.xWholeData;
        friendList = tempObject.friendList;
      }
    }

    [ProtoMember(10)]
    public PlayerData playerData;

    [ProtoMember(20)]
    public HashSet<PlayerDataType> ignoreDataType = new HashSet<PlayerDataType>();

    [ProtoMember(30)]
    public XWholeDatas xWholeData = new XWholeDatas();

    [ProtoMember(40)]
    public Dictionary<PlayerPartialData, HeroDBEntity> friendList = new Dictionary<PlayerPartialData, HeroDBEntity>();
  }
}
