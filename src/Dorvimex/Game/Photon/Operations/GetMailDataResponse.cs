/*
 * Carries the reply to a mail request in three collections: mails keyed by int, a list of int keys
 * and a list of items. The constructor stores the given references directly. Deserialize swaps in
 * the parsed object's collections when the string yields an object of this type.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetMailDataResponse : ResponseBase {
    private GetMailDataResponse() : base() {}

    public GetMailDataResponse(
        SortedDictionary<int, MailDBEntity> mailList,
        List<int> deleteMailList,
        List<ItemDBEntity> itemList) {
      this.mailList = mailList;
      this.deleteMailList = deleteMailList;
      this.itemList = itemList;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetMailDataOperation; }
    }

    public override ResponseBase CreateInstanceFromString(string str) {
      GetMailDataResponse tempInstance = new GetMailDataResponse();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetMailDataResponse tempObject = Deserialize<GetMailDataResponse>(str) as GetMailDataResponse;
      if (tempObject != null) {
        mailList = tempObject.mailList;
        deleteMailList = tempObject.deleteMailList;
        itemList = tempObject.itemList;
      }
    }

    /// <summary>
    /// SortedDictionary keeps the mails in ascending key order, so enumeration visits key 3 before
    /// key 7 whatever order they were added in.
    /// </summary>
    [ProtoMember(10)]
    public SortedDictionary<int, MailDBEntity> mailList = new SortedDictionary<int, MailDBEntity>();

    /// <summary>
    /// Tag 15 falls between 10 and 20; in the protobuf form each field is found by its tag number,
    /// not by declaration order.
    /// </summary>
    [ProtoMember(15)]
    public List<int> deleteMailList = new List<int>();

    [ProtoMember(20)]
    public List<ItemDBEntity> itemList = new List<ItemDBEntity>();
  }
}
