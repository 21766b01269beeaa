/*
 * Request for the GetXData operation code listing which PlayerDataType categories to include. The
 * categories are held in a HashSet, so each type appears at most once. Tag 10 carries the set, and
 * Deserialize replaces the whole set with the parsed one.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using System.Collections.Generic;
    using Dorvimex.Core.Photon;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Entity;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class GetXDataRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// Starts as an empty set, so a blank instance names no types.
        /// </summary>
        [ProtoMember(10)]
        public HashSet<PlayerDataType> includeTypes = new HashSet<PlayerDataType>();
        #endregion

        #region - Constructors -
        GetXDataRequest() : base() { }

        /// <summary>
        /// The caller's set is stored by reference, not copied, so later edits to it change this
        /// request.
        /// </summary>
        public GetXDataRequest(HashSet<PlayerDataType> includeTypes) {
            this.includeTypes = includeTypes;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<GetXDataRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<GetXDataRequest>(str);

            // The parsed set replaces the current one outright; nothing is merged.
            if (req != null) {
                this.includeTypes = req.includeTypes;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new GetXDataRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.GetXDataOperation;
            }
        }
        public override string levelConstraintName {
            get {
                // Yields "NoConstraint".
                return Enum.GetName(typeof(SubSystemType), SubSystemType.NoConstraint);
            }
        }
        #endregion
    }
}
