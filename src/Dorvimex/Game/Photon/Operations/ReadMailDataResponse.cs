/*
 * Carries the reply to reading mail: a result code and the items granted. Deserialize replaces the
 * existing list with the parsed object's list reference. A fresh instance starts with an empty
 * list, so the list is never null unless null is passed in.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ReadMailDataResponse : ResponseBase {
    private ReadMailDataResponse() : base() {}

    public ReadMailDataResponse(
        GameOPResultCode result,
        List<ItemDBEntity> gainItems) {
      this.result = result;
      this.gainItems = gainItems;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ReadMailDataOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      ReadMailDataResponse tempInstance = new ReadMailDataResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      ReadMailDataResponse tempObject = Deserialize<ReadMailDataResponse>(str) as ReadMailDataResponse;
      if (tempObject != null) {
        result = tempObject.result;
        gainItems = tempObject.gainItems;
      }
    }

    /// <summary>
    /// Holds the enum's zero member until the constructor or a successful parse sets it.
    /// </summary>
    [ProtoMember(10)]
    public GameOPResultCode result;

    [ProtoMember(20)]
    public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
  }
}
