/*
 * Request for the BuyGacha operation code: a gacha id string, an integer id, an allow-type enum
 * and a flag for the alternative price. The four fields travel under protobuf tags 10, 15, 20 and
 * 30. The private constructor leaves them at their initializers for CreateInstanceFromString, and
 * Deserialize then copies each parsed value across.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyGachaRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// Starts as an empty string rather than null, so a blank instance still holds a usable
        /// string.
        /// </summary>
        [ProtoMember(10)]
        public string gachaId = string.Empty;
        /// <summary>
        /// Tag 15 sits between 10 and 20; the gaps let fields be inserted without renumbering
        /// existing ones.
        /// </summary>
        [ProtoMember(15)]
        public int xopId;
        [ProtoMember(20)]
        public BuyGachaAllowType allowType;
        [ProtoMember(30)]
        public bool isUsingAlternativePrice;
        #endregion

        #region - Constructors -
        BuyGachaRequest() : base() { }

        public BuyGachaRequest(string gachaId, int xopId, BuyGachaAllowType allowType, bool isUsingAlternativePrice)
            : base() {
            this.gachaId = gachaId;
            this.xopId = xopId;
            this.allowType = allowType;
            this.isUsingAlternativePrice = isUsingAlternativePrice;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<BuyGachaRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<BuyGachaRequest>(str);

            // A null result leaves all four fields unchanged. For a fresh instance that means an
            // empty id, 0, the enum's zero value and false.
            if (req != null) {
                this.gachaId = req.gachaId;
                this.xopId = req.xopId;
                this.allowType = req.allowType;
                this.isUsingAlternativePrice = req.isUsingAlternativePrice;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new BuyGachaRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyGachaOperation;
            }
        }
        public override string levelConstraintName {
            get {
                // Yields the text "Gacha".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.Gacha);
            }
        }
        #endregion
    }
}
