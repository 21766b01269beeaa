/*
 * Reply to the BuyGuildMerchant operation carrying a merchant record, a guild container and a
 * result code. The result code has the highest tag, 20, after the two entities. It is the tag
 * numbers, not declaration order, that decide how fields are matched on the wire.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyGuildMerchantResponse : ResponseBase {
        #region - Fields -
        /// <summary>
        /// Tags 10, 15 and 20 must stay in step with whichever peer decodes this reply.
        /// </summary>
        [ProtoMember(10)]
        public GuildMerchantDBEntity merchant;
        [ProtoMember(15)]
        public GuildContainer guildContainer;
        [ProtoMember(20)]
        public GameOPResultCode result;
        #endregion


        #region - Constructors -
        BuyGuildMerchantResponse() : base() { }

        /// <summary>
        /// Parameters run merchant, container, result, unlike the result-first order of the other
        /// guild replies.
        /// </summary>
        public BuyGuildMerchantResponse(GuildMerchantDBEntity merchant, GuildContainer guildContainer, GameOPResultCode result) {
            this.merchant = merchant;
            this.guildContainer = guildContainer;
            this.result = result;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<BuyGuildMerchantResponse>(this);
        }

        public override void Deserialize(string str) {
            var res = Deserialize<BuyGuildMerchantResponse>(str);

            // A null parse leaves all three fields untouched. A fresh instance then has a null
            // merchant, a null container and the enum's zero value.
            if (res != null) {
                this.merchant = res.merchant;
                this.guildContainer = res.guildContainer;
                this.result = res.result;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var req = new BuyGuildMerchantResponse();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyGuildMerchantOperation;
            }
        }
        #endregion
    }
}
