/*
 * Request for the BuyOneRoulette operation code: a roulette id string, an integer id and a flag
 * for paying the alternative price. The fields use tags 10, 15 and 20. The private constructor and
 * the initializers give CreateInstanceFromString a blank starting point that Deserialize then
 * overwrites.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyOneRouletteRequest : RequestBase {

        #region - Fields -
        /// <summary>
        /// The field is spelt routeletteId throughout this class. Only the tag, not the name, goes
        /// over the wire, so renaming it would not change the payload.
        /// </summary>
        [ProtoMember(10)]
        public string routeletteId = string.Empty;
        /// <summary>
        /// The explicit 0 and false match the defaults the runtime would give anyway.
        /// </summary>
        [ProtoMember(15)]
        public int xopId = 0;
        [ProtoMember(20)]
        public bool isPayAlternative = false;
        #endregion

        #region - Constructors -
        BuyOneRouletteRequest() : base() { }

        public BuyOneRouletteRequest(string routeletteId, int xopId, bool isPayAlternative)
            : base() {
            this.routeletteId = routeletteId;
            this.xopId = xopId;
            this.isPayAlternative = isPayAlternative;
        }
        #endregion

        #region - Methods -
        public override string Serialize() {
            return Serialize<BuyOneRouletteRequest>(this);
        }

        public override void Deserialize(string str) {
            BuyOneRouletteRequest req = Deserialize<BuyOneRouletteRequest>(str);

            // Nothing is copied when parsing returns null, so a fresh instance keeps an empty id,
            // 0 and false.
            if (req != null) {
                this.routeletteId = req.routeletteId;
                this.xopId = req.xopId;
                this.isPayAlternative = req.isPayAlternative;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new BuyOneRouletteRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion
        
        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyOneRouletteOperation;
            }
        }

        public override string levelConstraintName {
            get {
                // Yields "Roulette".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.Roulette);
            }
        }
        #endregion
    }
}
