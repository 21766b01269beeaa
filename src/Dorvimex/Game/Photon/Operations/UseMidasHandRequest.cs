/*
 * Sends a count on tag 10 under operation code 24, and UseMidasHandResponse answers on the same
 * code. Its level constraint name is the string form of SubSystemType.MidasHand, unlike most
 * requests here, which use NoConstraint.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class UseMidasHandRequest : RequestBase
    {
        /// <summary>
        /// count is not checked here, so zero or negative values are sent as is.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public int count;
        UseMidasHandRequest() { }

        public UseMidasHandRequest(int count)
        {
            this.count = count;
        }

        public override byte Code { get { return 24; } }

        public override string levelConstraintName { get { return SubSystemType.MidasHand.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            UseMidasHandRequest instance = new UseMidasHandRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<UseMidasHandRequest>(this);
        }

        public override void Deserialize(string str)
        {
            UseMidasHandRequest temp = Deserialize<UseMidasHandRequest>(str);
            if (temp != null)
            {
                this.count = temp.count;
            }
        }
    }
}
