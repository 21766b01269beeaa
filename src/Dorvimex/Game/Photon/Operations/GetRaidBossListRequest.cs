/*
 * Requests the raid boss list under operation code 102 with no payload, and
 * GetRaidBossListResponse answers on the same code.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetRaidBossListRequest : RequestBase
    {
        GetRaidBossListRequest() { }

        /// <summary>
        /// The int argument is not stored, so every instance built through this constructor
        /// serializes the same way whatever value is passed.
        /// </summary>
        public GetRaidBossListRequest(int dummy)
        {

        }

        public override byte Code { get { return 102; } }

        public override string levelConstraintName { get { return SubSystemType.NoConstraint.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetRaidBossListRequest instance = new GetRaidBossListRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetRaidBossListRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetRaidBossListRequest temp = Deserialize<GetRaidBossListRequest>(str);
            // With no fields there is nothing to copy, so a successful decode and a null one leave
            // this instance the same.
            if (temp != null)
            {

            }
        }
    }
}
