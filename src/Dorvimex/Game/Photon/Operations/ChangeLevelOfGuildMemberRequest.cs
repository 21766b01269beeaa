/*
 * Request for the ChangeLevelOfGuildMember operation code naming a target player key and a
 * GuildPositionType. The fields use tags 10 and 20. CreateInstanceFromString starts from the
 * private constructor, so any field the parse does not supply keeps its initializer.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class ChangeLevelOfGuildMemberRequest : RequestBase {
        #region - Fields -
        [ProtoMember(10)]
        public int targetPlayerKey;
        /// <summary>
        /// The initializer sets Elder, so a blank instance reports Elder until Deserialize or the
        /// public constructor replaces it.
        /// </summary>
        [ProtoMember(20)]
        public GuildPositionType guildPosition = GuildPositionType.Elder;
        #endregion

        #region - Constructors -
        ChangeLevelOfGuildMemberRequest() : base() { }

        public ChangeLevelOfGuildMemberRequest(int targetPlayerKey, GuildPositionType guildPosition) {
            this.targetPlayerKey = targetPlayerKey;
            this.guildPosition = guildPosition;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<ChangeLevelOfGuildMemberRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<ChangeLevelOfGuildMemberRequest>(str);

            // Both fields are updated together only when parsing succeeds. A null result leaves a
            // fresh instance at key 0 and Elder.
            if (req != null) {
                this.targetPlayerKey = req.targetPlayerKey;
                this.guildPosition = req.guildPosition;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new ChangeLevelOfGuildMemberRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.ChangeLevelOfGuildMemberOperation;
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
