/*
 * Request for the CreateGuild operation code carrying a guild name, a picture-front name, a
 * join-type enum and a minimum level. The fields use tags 10 to 40. The private constructor keeps
 * the initializer defaults for CreateInstanceFromString, and Deserialize overwrites each of them
 * when parsing succeeds.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class CreateGuildRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// Both name strings start empty rather than null.
        /// </summary>
        [ProtoMember(10)]
        public string guildName = string.Empty;
        [ProtoMember(20)]
        public string guildPicFrontName = string.Empty;
        [ProtoMember(30)]
        public GuildJoinType guildJoinType;
        /// <summary>
        /// A blank instance reports a minimum level of 1.
        /// </summary>
        [ProtoMember(40)]
        public int minimumLevel = 1;
        #endregion

        #region - Constructors -
        CreateGuildRequest() : base() { }

        /// <summary>
        /// Arguments are stored without any validation in this class.
        /// </summary>
        public CreateGuildRequest(string guildName, string guildPicFrontName, 
            GuildJoinType guildJoinType, int minimumLevel) {

            this.guildName = guildName;
            this.guildPicFrontName = guildPicFrontName;
            this.guildJoinType = guildJoinType;
            this.minimumLevel = minimumLevel;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<CreateGuildRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<CreateGuildRequest>(str);

            // On a null parse result nothing changes, so a fresh instance keeps empty names, the
            // enum's zero value and level 1.
            if (req != null) {
                this.guildName = req.guildName;
                this.guildPicFrontName = req.guildPicFrontName;
                this.guildJoinType = req.guildJoinType;
                this.minimumLevel = req.minimumLevel;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new CreateGuildRequest();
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
        public override string levelConstraintName {
            get {
                // Yields "GuildPage".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.GuildPage);
            }
        }
        #endregion
    }
}
