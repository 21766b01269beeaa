/*
 * Request for the BuyGuildMerchant operation code that carries only a merchant id string.
 * Serialize and Deserialize both go through the base class's generic helpers.
 * CreateInstanceFromString builds an empty instance and then fills it.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyGuildMerchantRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// There is no initializer, so merchantId is null on a blank instance until Deserialize
        /// supplies a value.
        /// </summary>
        [ProtoMember(10)]
        public string merchantId;
        #endregion

        #region - Constructors -
        BuyGuildMerchantRequest() : base() { }

        public BuyGuildMerchantRequest(string merchantId) {
            this.merchantId = merchantId;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<BuyGuildMerchantRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<BuyGuildMerchantRequest>(str);

            // If parsing returns null, merchantId keeps its current value.
            if (req != null) {
                this.merchantId = req.merchantId;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new BuyGuildMerchantRequest();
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
        public override string levelConstraintName {
            get {
                // Yields "NoConstraint", unlike the guild requests here that yield "GuildPage".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.NoConstraint);
            }
        }
        #endregion
    }
}
