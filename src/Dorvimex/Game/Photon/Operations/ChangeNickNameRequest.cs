/*
 * Asks to change the player's nickname, carrying the wanted name and a change counter. It uses the
 * same operation code as ChangeNickNameResponse, which pairs the two messages.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class ChangeNickNameRequest : RequestBase {
    private ChangeNickNameRequest() : base() {}

    public ChangeNickNameRequest(string nickname, int changeNewNicknameCount) {
      this.nickname = nickname;
      this.changeNewNicknameCount = changeNewNicknameCount;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.ChangeNickNameOperation; }
    }

    /// <summary>
    /// Returns the enum member's name as text, here "NoConstraint"; the mail requests return
    /// "MailBox" the same way.
    /// </summary>
    public override string levelConstraintName {
      get { return SubSystemType.NoConstraint.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      ChangeNickNameRequest tempInstance = new ChangeNickNameRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      ChangeNickNameRequest tempObject = Deserialize<ChangeNickNameRequest>(str) as ChangeNickNameRequest;
      if (tempObject != null) {
        nickname = tempObject.nickname;
        changeNewNicknameCount = tempObject.changeNewNicknameCount;
      }
    }

    [ProtoMember(20)]
    public string nickname = string.Empty; // 新
    /// <summary>
    /// Defaults to zero; the constructor overwrites it with whatever count the caller passes, and
    /// nothing here checks its range.
    /// </summary>
    [ProtoMember(30)]
    public int changeNewNicknameCount = 0;
  }
}
