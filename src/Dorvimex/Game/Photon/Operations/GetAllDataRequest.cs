/*
 * Asks for the player's full data, with a set of PlayerDataType values to leave out. Unlike the
 * other messages here, its parameterless constructor is public, so an empty request with no
 * exclusions can be built directly.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations {
  [ProtoContract]
  public class GetAllDataRequest : RequestBase {
    public GetAllDataRequest() : base() {}

    public GetAllDataRequest(HashSet<PlayerDataType> ignoreDataType) {
      this.ignoreDataType = ignoreDataType;
    }

    public override byte Code {
      get { return (byte)PhotonOperationCode.GetAllDataOperation; }
    }

    public override string levelConstraintName {
      get { return SubSystemType.NoConstraint.ToString(); }
    }

    public override RequestBase CreateInstanceFromString(string str) {
      GetAllDataRequest tempInstance = new GetAllDataRequest();
      tempInstance.Deserialize(str);

      return tempInstance;
    }

    public override string Serialize() {
      return Serialize(this);
    }

    public override void Deserialize(string str) {
      GetAllDataRequest tempObject = Deserialize<GetAllDataRequest>(str) as GetAllDataRequest;
      if (tempObject != null) {
        ignoreDataType = tempObject.ignoreDataType;
      }
    }

    /// <summary>
    /// Because this is a HashSet, a type added twice is kept only once; by default the set is empty
    /// and lists no types.
    /// </summary>
    [ProtoMember(10)]
    public HashSet<PlayerDataType> ignoreDataType = new HashSet<PlayerDataType>();
  }
}
