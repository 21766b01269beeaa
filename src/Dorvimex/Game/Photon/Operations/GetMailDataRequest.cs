/*
 * Asks for mail, carrying a single point in time. Its level constraint is the MailBox subsystem
 * rather than NoConstraint, and Deserialize restores the time from a string through a temporary
 * parsed instance.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetMailDataRequest : RequestBase {
    private GetMailDataRequest() : base() {}

    public GetMailDataRequest(System.DateTime dateTimeMailsAfter) {
      this.dateTimeMailsAfter = dateTimeMailsAfter;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetMailDataOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.MailBox.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      GetMailDataRequest tempInstance = new GetMailDataRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetMailDataRequest tempObject = Deserialize<GetMailDataRequest>(str) as GetMailDataRequest;
      if (tempObject != null) {
        dateTimeMailsAfter = tempObject.dateTimeMailsAfter;
      }
    }

    /// <summary>
    /// new System.DateTime() equals DateTime.MinValue, the earliest value DateTime can hold, and it
    /// stays so until a time is set.
    /// </summary>
    [ProtoMember(10)]
    public System.DateTime dateTimeMailsAfter = new System.DateTime();
  }
}
