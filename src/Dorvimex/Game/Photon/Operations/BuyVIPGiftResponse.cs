/*
 * Carries the reply to a VIP gift purchase: the result code, the item spent as the price and the
 * list of items granted. The private constructor is used only by CreateInstanceFromString, which
 * then calls Deserialize to copy in the fields.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class BuyVIPGiftResponse : ResponseBase {
    private BuyVIPGiftResponse() : base() {}

    public BuyVIPGiftResponse(
        GameOPResultCode resultCode,
        ItemDBEntity priceItem,
        List<ItemDBEntity> gainItemList) {
      this.resultCode = resultCode;
      this.priceItem = priceItem;
      this.gainItemList = gainItemList;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.BuyVIPGiftOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      BuyVIPGiftResponse tempInstance = new BuyVIPGiftResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      BuyVIPGiftResponse tempObject = Deserialize<BuyVIPGiftResponse>(str) as BuyVIPGiftResponse;
      // The parsed object's list reference replaces gainItemList outright and is not merged into
      // it, so any items already in the old list are dropped.
      if (tempObject != null) {
        resultCode = tempObject.resultCode;
        priceItem = tempObject.priceItem;
        gainItemList = tempObject.gainItemList;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode resultCode;

    [ProtoMember(20)]
    public ItemDBEntity priceItem = new ItemDBEntity();

    [ProtoMember(30)]
    public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
  }
}
