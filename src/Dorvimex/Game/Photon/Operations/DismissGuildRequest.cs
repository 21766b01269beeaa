/*
 * Request for the DismissGuild operation code that has no fields of its own, so the operation code
 * alone carries the request.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class DismissGuildRequest : RequestBase {
        #region - Constructors -
        DismissGuildRequest() : base() { }

        /// <summary>
        /// The int argument is not stored anywhere. This constructor simply gives callers a public
        /// way to create the message.
        /// </summary>
        public DismissGuildRequest(int dummy) : base() { }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<DismissGuildRequest>(this);
        }

        /// <summary>
        /// There are no fields to copy, so the parse result has no effect on this instance.
        /// </summary>
        public override void Deserialize(string str) {
            var req = Deserialize<DismissGuildRequest>(str);

            if (req != null) {
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new DismissGuildRequest();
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
        public override string levelConstraintName {
            get {
                // Yields "GuildPage".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.GuildPage);
            }
        }
        #endregion
    }
}
