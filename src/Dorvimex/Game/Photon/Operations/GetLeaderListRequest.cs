/*
 * Asks for the leader list, carrying a single count. It uses GetLeaderListOperation, which it
 * shares with GetLeaderListResponse, and declares no level constraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetLeaderListRequest : RequestBase {
    private GetLeaderListRequest() : base() {}

    public GetLeaderListRequest(int count) {
      this.count = count;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetLeaderListOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.NoConstraint.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      GetLeaderListRequest tempInstance = new GetLeaderListRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetLeaderListRequest tempObject = Deserialize<GetLeaderListRequest>(str) as GetLeaderListRequest;
      if (tempObject != null) {
        count = tempObject.count;
      }
    }

    /// <summary>
    /// How many entries to ask for; the value is stored as passed, this class applies no bounds,
    /// and it is zero on a fresh instance.
    /// </summary>
    [ProtoMember(10)]
    public int count;
  }
}
