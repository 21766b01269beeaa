/*
 * Asks to change the player's picture and frame, each given by a name string. It shares
 * ChangePlayerPicOperation with the matching response and declares no level constraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ChangePlayerPicRequest : RequestBase {
    private ChangePlayerPicRequest() : base() {}

    /// <summary>
    /// Null arguments are stored as given and replace the empty-string defaults.
    /// </summary>
    public ChangePlayerPicRequest(string picName, string frameName) {
      this.picName = picName;
      this.frameName = frameName;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ChangePlayerPicOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.NoConstraint.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      ChangePlayerPicRequest tempInstance = new ChangePlayerPicRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      ChangePlayerPicRequest tempObject = Deserialize<ChangePlayerPicRequest>(str) as ChangePlayerPicRequest;
      if (tempObject != null) {
        picName = tempObject.picName;
        frameName = tempObject.frameName;
      }
    }

    /// <summary>
    /// Tags in this class start at 20. In the protobuf form the tag numbers, not the field names,
    /// identify each value, so changing them stops older strings from reading back.
    /// </summary>
    [ProtoMember(20)]
    public string picName = string.Empty;
    [ProtoMember(30)]
    public string frameName = string.Empty;
  }
}
