/*
 * Carries a list of item entities for a combine operation as a protobuf contract, identified by
 * operation code 13 and tied to the CombinePage subsystem name. A request is rebuilt from a string
 * by creating an empty instance and copying the deserialized list into it.
 */
#region

using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

#endregion

namespace Dorvimex.Game.Photon.Operations {
    [ProtoContract]
    public class CombineItemsRequest : RequestBase {
        #region Member Variables

        /// <summary>
        /// Serialized as protobuf field 10.
        /// </summary>
        [ProtoMember(10)] public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        #endregion

        #region Constructors & Destructors

        private CombineItemsRequest() {
        }

        public CombineItemsRequest(List<ItemDBEntity> itemList) {
            this.itemList = itemList;
        }

        #endregion

        #region Properties

        public override byte Code {
            get { return 13; }
        }

        public override string levelConstraintName {
            get { return SubSystemType.CombinePage.ToString(); }
        }

        #endregion

        #region Public Methods & Operators

        /// <summary>
        /// If the string yields nothing, the returned request keeps its initial empty list.
        /// </summary>
        public override RequestBase CreateInstanceFromString(string str) {
            CombineItemsRequest request = new CombineItemsRequest();
            request.Deserialize(str);
            return request;
        }

        public override string Serialize() {
            return Serialize<CombineItemsRequest>(this);
        }

        public override void Deserialize(string str) {
            CombineItemsRequest r = Deserialize<CombineItemsRequest>(str);
            // A null result leaves the current list untouched rather than clearing it.
            if (r == null)
                return;
            itemList = r.itemList;
        }

        #endregion
    }
}
