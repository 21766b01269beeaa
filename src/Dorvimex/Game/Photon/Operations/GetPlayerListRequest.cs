/*
 * Requests a player list of a given GetPlayerListType under operation code 58, the code
 * GetPlayerListResponse also returns. The only payload is that enum, on tag 10. The level
 * constraint name is the string form of SubSystemType.BuyEnergy.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetPlayerListRequest : RequestBase
    {
        /// <summary>
        /// On a fresh instance from the private constructor this holds the enum's zero value until
        /// Deserialize copies in the decoded one.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public GetPlayerListType getPlayerListType;
        GetPlayerListRequest() { }

        public GetPlayerListRequest(GetPlayerListType getPlayerListType)
        {
            this.getPlayerListType = getPlayerListType;
        }

        public override byte Code { get { return 58; } }

        public override string levelConstraintName { get { return SubSystemType.BuyEnergy.ToString(); } }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetPlayerListRequest instance = new GetPlayerListRequest();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetPlayerListRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetPlayerListRequest temp = Deserialize<GetPlayerListRequest>(str);
            if (temp != null)
            {
                this.getPlayerListType = temp.getPlayerListType;
            }
        }
    }
}
