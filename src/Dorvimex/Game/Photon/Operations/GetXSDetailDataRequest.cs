/*
 * Carries a single string id in a ProtoBuf-tagged request that reports its operation code and no
 * level constraint. CreateInstanceFromString builds a blank instance through the private
 * constructor, and Deserialize then copies the id from a freshly deserialized object.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetXSDetailDataRequest : RequestBase
    {
        [ProtoBuf.ProtoMember(10)]
        public string id;

        private GetXSDetailDataRequest() { }

        public GetXSDetailDataRequest(string _id)
        {
            id = _id;
        }

        #region implemented abstract members of RequestBase

        public override byte Code { get { return (byte)PhotonOperationCode.GetXSDetailDataOperation; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            var ret = new GetXSDetailDataRequest();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetXSDetailDataRequest>(this);
        }

        public override void Deserialize(string str)
        {
            var obj = Deserialize<GetXSDetailDataRequest>(str);
            // On a null result the current id is left unchanged, so an instance built by
            // CreateInstanceFromString keeps a null id.
            if (obj != null)
            {
                id = obj.id;
            }
        }

        #endregion
    }
}
