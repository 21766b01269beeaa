/*
 * Reply for the AcceptForJoinGuild operation code, carrying a result code and a guild container.
 * Deserialize parses a whole temporary instance and copies both fields from it.
 * CreateInstanceFromString wraps that for callers that hold only the serialized string.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class AcceptForJoinGuildResponse : ResponseBase {
        #region - Fields -
        /// <summary>
        /// Tags 10 and 20 decide how the fields match up on the wire; keep them stable for peers
        /// already using them.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(20)]
        public GuildContainer guildContainer;
        #endregion

        #region - Constructors -
        AcceptForJoinGuildResponse() : base() { }

        public AcceptForJoinGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer) {
            this.resultCode = resultCode;
            this.guildContainer = guildContainer;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<AcceptForJoinGuildResponse>(this);
        }

        public override void Deserialize(string str) {
            var res = Deserialize<AcceptForJoinGuildResponse>(str);

            // When parsing returns null, both fields stay as they were. After
            // CreateInstanceFromString that means the enum's zero value and a null container.
            if (res != null) {
                this.resultCode = res.resultCode;
                // The container reference is taken over from the temporary parsed object rather
                // than copied.
                this.guildContainer = res.guildContainer;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var req = new AcceptForJoinGuildResponse();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AcceptForJoinGuildOperation;
            }
        }
        #endregion
    }
}
