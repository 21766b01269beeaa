/*
 * Reply to the ChangeLevelOfGuildMember operation with a result code, a guild container held in
 * urContainer, and the target member's record. Tags 10, 15 and 20 define the wire layout.
 * Deserialize copies all three fields from a temporary parsed instance, and
 * CreateInstanceFromString wraps that call.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class ChangeLevelOfGuildMemberResponse : ResponseBase {
        #region - Fields -        
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Starts as a new GuildContainer, but the constructor and Deserialize can replace it with
        /// whatever they are given, including null.
        /// </summary>
        [ProtoMember(15)]
        public GuildContainer urContainer = new GuildContainer();
        /// <summary>
        /// There is no initializer, so this is null on a blank instance.
        /// </summary>
        [ProtoMember(20)]
        public GuildMemberDBEntity targetMemberData;
        #endregion

        #region - Constructors -
        ChangeLevelOfGuildMemberResponse() : base() { }

        public ChangeLevelOfGuildMemberResponse(GameOPResultCode resultCode, GuildContainer urContainer, GuildMemberDBEntity targetMemberData) {
            this.resultCode = resultCode;
            this.urContainer = urContainer;
            this.targetMemberData = targetMemberData;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<ChangeLevelOfGuildMemberResponse>(this);
        }

        public override void Deserialize(string str) {
            var res = Deserialize<ChangeLevelOfGuildMemberResponse>(str);

            // If parsing returns null, all three fields keep their current values.
            if (res != null) {
                this.resultCode = res.resultCode;
                this.urContainer = res.urContainer;
                this.targetMemberData = res.targetMemberData;
            }
        }

        /// <summary>
        /// The blank instance starts with a fresh container and a null member record before being
        /// overwritten from str.
        /// </summary>
        public override ResponseBase CreateInstanceFromString(string str) {
            var req = new ChangeLevelOfGuildMemberResponse();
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
        #endregion
    }
}
