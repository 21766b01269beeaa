/*
 * Carries the reply to a condition gift request: a result code and the list of items granted. The
 * public constructor builds it from both values. From a string, CreateInstanceFromString fills a
 * privately constructed instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetConditionGiftResponse : ResponseBase {
    private GetConditionGiftResponse() : base() {}

    /// <summary>
    /// A null gainItems argument replaces the empty default list, so anything reading that instance
    /// gets null.
    /// </summary>
    public GetConditionGiftResponse(
        GameOPResultCode result,
        List<ItemDBEntity> gainItems) {
      this.result = result;
      this.gainItems = gainItems;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetConditionGiftOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      GetConditionGiftResponse tempInstance = new GetConditionGiftResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetConditionGiftResponse tempObject = Deserialize<GetConditionGiftResponse>(str) as GetConditionGiftResponse;
      if (tempObject != null) {
        result = tempObject.result;
        gainItems = tempObject.gainItems;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode result;

    [ProtoMember(20)]
    public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
  }
}
