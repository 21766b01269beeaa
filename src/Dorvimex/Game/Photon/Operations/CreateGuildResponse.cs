/*
 * Reply to the CreateGuild operation holding a result code and a guild container under tags 10 and
 * 20. Deserialize parses a temporary instance and copies both fields from it.
 * CreateInstanceFromString does the same starting from a blank object.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Game.Entity;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;


    [ProtoContract]
    public class CreateGuildResponse : ResponseBase {
        #region - Fields -
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// There is no initializer, so the container is null on a blank instance until it is
        /// assigned.
        /// </summary>
        [ProtoMember(20)]
        public GuildContainer guildContainer;
        #endregion

        #region - Constructors -
        CreateGuildResponse() : base() { }

        public CreateGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer) {
            this.resultCode = resultCode;
            this.guildContainer = guildContainer;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<CreateGuildResponse>(this);
        }

        public override void Deserialize(string str) {
            CreateGuildResponse res = Deserialize<CreateGuildResponse>(str);

            // If parsing returns null, both fields are left as they were.
            if (res != null) {
                this.resultCode = res.resultCode;
                // The container reference comes directly from the parsed object; it is not copied.
                this.guildContainer = res.guildContainer;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var req = new CreateGuildResponse();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.CreateGuildOperation;
            }
        }
        #endregion
    }

}
