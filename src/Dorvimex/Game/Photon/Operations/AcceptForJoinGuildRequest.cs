/*
 * Request message for the AcceptForJoinGuild operation code that carries a single integer player
 * key. Serialize passes this object to the base class's generic helper. On the receiving side,
 * CreateInstanceFromString builds a blank instance and lets Deserialize copy the parsed key onto
 * it.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class AcceptForJoinGuildRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// Protobuf tag 10 identifies this field on the wire. Both ends must agree on it, so
        /// renumbering it would stop older payloads from decoding.
        /// </summary>
        [ProtoMember(10)]
        public int targetPlayerKey;
        #endregion

        #region - Constructors -
        /// <summary>
        /// Private and parameterless so CreateInstanceFromString can create an empty shell before
        /// filling it from a string.
        /// </summary>
        AcceptForJoinGuildRequest() : base() { }

        public AcceptForJoinGuildRequest(int targetPlayerKey) {
            this.targetPlayerKey = targetPlayerKey;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<AcceptForJoinGuildRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<AcceptForJoinGuildRequest>(str);

            // If parsing yields null, targetPlayerKey keeps its current value, which is 0 on a
            // fresh instance.
            if (req != null) {
                this.targetPlayerKey = req.targetPlayerKey;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new AcceptForJoinGuildRequest();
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
        /// <summary>
        /// Enum.GetName gives the member's name as text, here "GuildPage", not its numeric value.
        /// </summary>
        public override string levelConstraintName {
            get {
                return Enum.GetName(typeof(SubSystemType), SubSystemType.GuildPage);
            }
        }
        #endregion
    }
}
