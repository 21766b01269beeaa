/*
 * Reply to the RefreshSingleRoulette operation with a result code, a roulette id, an integer id,
 * an updated roulette record and an item record named deleteItem, under tags 10 to 50.
 * Initializers give a blank instance empty or new values. The constructor and Deserialize replace
 * all five fields with whatever they receive.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Game.Entity;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class RefreshSingleRouletteResponse : ResponseBase {
        #region - Fields -        
        [ProtoMember(10)]
        public GameOPResultCode result;
        /// <summary>
        /// The id fields start as an empty string and 0, matching the request's defaults.
        /// </summary>
        [ProtoMember(20)]
        public string rouletteId = string.Empty;
        [ProtoMember(30)]
        public int xopId = 0;
        [ProtoMember(40)]
        public RouletteDBEntity updateRouletteData = new RouletteDBEntity();
        /// <summary>
        /// Starts as a new ItemDBEntity, so a blank instance holds an empty item rather than null.
        /// </summary>
        [ProtoMember(50)]
        public ItemDBEntity deleteItem = new ItemDBEntity();
        #endregion

        #region - Constructors -
        RefreshSingleRouletteResponse() : base() { }

        /// <summary>
        /// Arguments are assigned in declaration order with no checks.
        /// </summary>
        public RefreshSingleRouletteResponse(GameOPResultCode result, string rouletteId, int xopId, RouletteDBEntity updateRouletteData, ItemDBEntity deleteItem) {
            this.result = result;
            this.rouletteId = rouletteId;
            this.xopId = xopId;
            this.updateRouletteData = updateRouletteData;
            this.deleteItem = deleteItem;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<RefreshSingleRouletteResponse>(this);
        }

        public override void Deserialize(string str) {
            RefreshSingleRouletteResponse res = Deserialize<RefreshSingleRouletteResponse>(str);

            // A null parse result leaves every field as it was.
            if (res != null) {
                result = res.result;
                rouletteId = res.rouletteId;
                xopId = res.xopId;
                updateRouletteData = res.updateRouletteData;
                // The parsed item reference replaces the default object from the initializer.
                deleteItem = res.deleteItem;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var res = new RefreshSingleRouletteResponse();
            res.Deserialize(str);

            return res;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.RefreshSingleRouletteOperation;
            }
        }
        #endregion
    }
}
