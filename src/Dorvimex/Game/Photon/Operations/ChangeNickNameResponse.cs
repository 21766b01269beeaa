/*
 * Carries the reply to a nickname change: a result code, the item charged, the name now in effect
 * and a count. The four-argument constructor builds it directly. From a string,
 * CreateInstanceFromString starts from the private parameterless constructor and then calls
 * Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ChangeNickNameResponse : ResponseBase {
    private ChangeNickNameResponse() : base() {}

    public ChangeNickNameResponse(GameOPResultCode result, ItemDBEntity costItem, string newNickName, int count) {
      this.result = result;
      this.costItem = costItem;
      this.newNickName = newNickName;
      this.count = count;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ChangeNickNameOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      ChangeNickNameResponse tempInstance = new ChangeNickNameResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    /// <summary>
    /// All four fields are copied together, but only when parsing yields an object of this type;
    /// otherwise the instance keeps its prior values, such as an empty newNickName.
    /// </summary>
    public override void Deserialize(string str) {
      ChangeNickNameResponse tempObject = Deserialize<ChangeNickNameResponse>(str) as ChangeNickNameResponse;
      if (tempObject != null) {
        result = tempObject.result;
        costItem = tempObject.costItem;
        newNickName = tempObject.newNickName;
        count = tempObject.count;
      }
    }

    [ProtoMember(10)]
    public GameOPResultCode result;
    [ProtoMember(20)]
    public ItemDBEntity costItem = new ItemDBEntity();
    [ProtoMember(30)]
    public string newNickName = string.Empty;
    [ProtoMember(40)]
    public int count;
  }
}
