/*
 * Reply to the DismissGuild operation with a result code and a guild container under tags 10 and
 * 20. The constructor, Deserialize and CreateInstanceFromString follow the same pattern as the
 * other guild replies: the fields are assigned directly, and they are copied from a temporary
 * parsed instance when one is returned.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class DismissGuildResponse : ResponseBase {
        #region - Fields -
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// There is no initializer, so this is null on a blank instance.
        /// </summary>
        [ProtoMember(20)]
        public GuildContainer guildContainer;
        #endregion

        #region - Constructors -
        DismissGuildResponse() : base() { }

        public DismissGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer) {
            this.resultCode = resultCode;
            this.guildContainer = guildContainer;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<DismissGuildResponse>(this);
        }

        public override void Deserialize(string str) {
            DismissGuildResponse res = Deserialize<DismissGuildResponse>(str);

            // A null parse leaves both fields unchanged, so a fresh instance has the enum's zero
            // value and a null container.
            if (res != null) {
                this.resultCode = res.resultCode;
                // The reference is shared with the temporary parsed object, which is then
                // discarded.
                this.guildContainer = res.guildContainer;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var req = new DismissGuildResponse();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.DismissGuildOperation;
            }
        }
        #endregion
    }
}
