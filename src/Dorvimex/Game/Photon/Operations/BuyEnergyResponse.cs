/*
 * Carries the reply to an energy purchase: a result code, the item charged and the energy gained.
 * The string form comes from the base type's Serialize and Deserialize helpers.
 * CreateInstanceFromString builds an empty instance with the private constructor and fills it from
 * the string.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class BuyEnergyResponse : ResponseBase {
    private BuyEnergyResponse() : base() {}

    public BuyEnergyResponse(
        GameOPResultCode resultCode,
        ItemDBEntity priceItem,
        int gainEnergyValue) {
      this.resultCode = resultCode;
      this.priceItem = priceItem;
      this.gainEnergyValue = gainEnergyValue;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.BuyEnergyOperation; }
    }

    /// <summary>
    /// Parsing fills a fresh instance, so the object this is called on is not changed.
    /// </summary>
    public override ResponseBase CreateInstanceFromString(string str) {
      BuyEnergyResponse tempInstance = new BuyEnergyResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      BuyEnergyResponse tempObject = Deserialize<BuyEnergyResponse>(str) as BuyEnergyResponse;
      // If parsing returns null, or an object that is not of this type after the cast, every field
      // keeps its current value and is not cleared.
      if (tempObject != null) {
        resultCode = tempObject.resultCode;
        priceItem = tempObject.priceItem;
        gainEnergyValue = tempObject.gainEnergyValue;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode resultCode;

    [ProtoMember(20)]
    public ItemDBEntity priceItem = new ItemDBEntity();

    [ProtoMember(30)]
    public int gainEnergyValue;
  }
}
