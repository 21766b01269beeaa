/*
 * Answers operation code 58 with a result code, the list type, and two forms of player data. The
 * first is a plain list of PlayerPartialData; the second is a dictionary mapping each
 * PlayerPartialData to a HeroDBEntity. The public constructor stores whatever the caller passes,
 * and Deserialize copies every field from the decoded temporary.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class GetPlayerListResponse : ResponseBase
    {
        [ProtoBuf.ProtoMember(5)]
        public GameOPResultCode resultCode;
        [ProtoBuf.ProtoMember(10)]
        public GetPlayerListType getPlayerListType;
        /// <summary>
        /// playerList and playerListWithLeader have no initializers, so both are null on an
        /// instance from the private constructor. They stay null until Deserialize or the public
        /// constructor fills them, so readers should check for null.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
        public List<PlayerPartialData> playerList;
        /// <summary>
        /// Lookups in this dictionary depend on PlayerPartialData's Equals and GetHashCode, since
        /// Dictionary uses the key type's default comparer.
        /// </summary>
        [ProtoBuf.ProtoMember(30)]
        public Dictionary<PlayerPartialData, HeroDBEntity> playerListWithLeader;
        GetPlayerListResponse() { }

        public GetPlayerListResponse(GameOPResultCode resultCode, GetPlayerListType getPlayerListType,
            List<PlayerPartialData> playerList, Dictionary<PlayerPartialData, HeroDBEntity> playerListWithLeader)
        {
            this.resultCode = resultCode;
            this.getPlayerListType = getPlayerListType;
            this.playerList = playerList;
            this.playerListWithLeader = playerListWithLeader;
        }

        public override byte Code { get { return 58; } }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetPlayerListResponse instance = new GetPlayerListResponse();
            instance.Deserialize(str);
            return instance;
        }

        public override string Serialize()
        {
            return Serialize<GetPlayerListResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetPlayerListResponse temp = Deserialize<GetPlayerListResponse>(str);
            if (temp != null)
            {
                this.resultCode = temp.resultCode;
                this.getPlayerListType = temp.getPlayerListType;
                this.playerList = temp.playerList;
                this.playerListWithLeader = temp.playerListWithLeader;
            }
        }
    }
}
