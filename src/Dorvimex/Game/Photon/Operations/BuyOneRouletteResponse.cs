/*
 * Reply to the BuyOneRoulette operation. It holds a result code, the item spent, the item gained,
 * a special-draw flag, a pool id and an updated roulette record. The six fields use tags 10 to 50,
 * with 45 inserted for the pool id. The constructor and Deserialize each assign all six.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Game.Entity;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyOneRouletteResponse : ResponseBase {
        #region - Fields -        
        [ProtoMember(10)]
        public GameOPResultCode result;
        /// <summary>
        /// The three entity fields start as new objects, so a blank instance has no null entities
        /// until a constructor argument or parse result replaces them.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity costItem = new ItemDBEntity();
        [ProtoMember(30)]
        public ItemDBEntity gainitem = new ItemDBEntity();
        /// <summary>
        /// isSpecialDraw and matchPoolId default to false and 0, which is what a fresh instance
        /// reports when parsing returns null.
        /// </summary>
        [ProtoMember(40)]
        public bool isSpecialDraw = false;
        /// <summary>
        /// Tag 45 lies between 40 and 50, so adding it left the surrounding tags unchanged.
        /// </summary>
        [ProtoMember(45)]
        public int matchPoolId = 0;
        [ProtoMember(50)]
        public RouletteDBEntity updateRouletteData = new RouletteDBEntity();
        #endregion

        #region - Constructors -
        BuyOneRouletteResponse() : base() { }

        /// <summary>
        /// Arguments map one-to-one onto the six fields in declaration order.
        /// </summary>
        public BuyOneRouletteResponse(GameOPResultCode result, ItemDBEntity costItem, ItemDBEntity gainitem,
            bool isSpecialDraw, int matchPoolId, RouletteDBEntity updateRouletteData) {

            this.result = result;
            this.costItem = costItem;
            this.gainitem = gainitem;
            this.isSpecialDraw = isSpecialDraw;
            this.matchPoolId = matchPoolId;
            this.updateRouletteData = updateRouletteData;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<BuyOneRouletteResponse>(this);
        }

        public override void Deserialize(string str) {
            BuyOneRouletteResponse res = Deserialize<BuyOneRouletteResponse>(str);

            // All six fields are replaced together only when parsing returned an object.
            if (res != null) {
                result = res.result;
                costItem = res.costItem;
                gainitem = res.gainitem;
                isSpecialDraw = res.isSpecialDraw;
                matchPoolId = res.matchPoolId;
                // The parsed roulette record replaces the default RouletteDBEntity created by the
                // initializer.
                updateRouletteData = res.updateRouletteData;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var res = new BuyOneRouletteResponse();
            res.Deserialize(str);

            return res;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyOneRouletteOperation;
            }
        }
        #endregion
    }
}
