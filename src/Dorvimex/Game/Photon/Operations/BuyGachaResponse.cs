/*
 * Reply to the BuyGacha operation: a result code, the item spent, the list of items obtained and
 * an updated gacha time record. The initializers give non-null defaults. However, both the public
 * constructor and Deserialize overwrite those defaults with whatever references they receive, so
 * the fields are only non-null if their sources are.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System.Collections.Generic;
    using Dorvimex.Game.Entity;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class BuyGachaResponse : ResponseBase {
        #region - Fields -        
        [ProtoMember(10)]
        public GameOPResultCode result;
        /// <summary>
        /// Together with the next two initializers, this gives a blank instance an empty cost item,
        /// item list and time record rather than nulls.
        /// </summary>
        [ProtoMember(20)]
        public ItemDBEntity costItem = new ItemDBEntity();
        [ProtoMember(30)]
        public List<ItemDBEntity> getItems = new List<ItemDBEntity>();
        [ProtoMember(40)]
        public GachaTimeDBEntity updateGachaData = new GachaTimeDBEntity();
        #endregion

        #region - Constructors -
        BuyGachaResponse() : base() { }

        /// <summary>
        /// The gettingItems list is stored as-is in getItems, so later changes to the caller's list
        /// show through this response.
        /// </summary>
        public BuyGachaResponse(GameOPResultCode result, ItemDBEntity costItem,
            List<ItemDBEntity> gettingItems, GachaTimeDBEntity updateGachaData) {

            this.result = result;
            this.costItem = costItem;
            this.getItems = gettingItems;
            this.updateGachaData = updateGachaData;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<BuyGachaResponse>(this);
        }

        public override void Deserialize(string str) {
            BuyGachaResponse res = Deserialize<BuyGachaResponse>(str);

            // Fields are replaced only when parsing returned an object.
            if (res != null) {
                result = res.result;
                costItem = res.costItem;
                // The whole list reference is swapped in; it is not merged with any items already
                // held.
                getItems = res.getItems;
                updateGachaData = res.updateGachaData;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var res = new BuyGachaResponse();
            res.Deserialize(str);

            return res;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyGachaOperation;
            }
        }
        #endregion
    }
}
