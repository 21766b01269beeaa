/*
 * Asks to read mails given as a list of int keys, under the MailBox level constraint.
 * CreateInstanceFromString rebuilds it from a string by filling a privately constructed instance
 * through Deserialize.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ReadMailDataRequest : RequestBase {
    private ReadMailDataRequest() : base() {}

    public ReadMailDataRequest(List<int> mailKey) {
      this.mailKey = mailKey;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ReadMailDataOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.MailBox.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      ReadMailDataRequest tempInstance = new ReadMailDataRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      ReadMailDataRequest tempObject = Deserialize<ReadMailDataRequest>(str) as ReadMailDataRequest;
      if (tempObject != null) {
        mailKey = tempObject.mailKey;
      }
    }

    /// <summary>
    /// Because this is a List, duplicate keys are not removed here; by default the list is empty.
    /// </summary>
    [ProtoMember(10)]
    public List<int> mailKey = new List<int>();
  }
}
