/*
 * Request for the SearchPlayer operation code carrying a single player name string under tag 10.
 * CreateInstanceFromString builds a blank instance through the private constructor, then
 * Deserialize copies the parsed name when one is returned.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class SearchPlayerRequest : RequestBase {
        #region - Fields -
        /// <summary>
        /// There is no initializer, so the name is null on a blank instance.
        /// </summary>
        [ProtoMember(10)]
        public string playerName;
        #endregion

        #region - Constructors -
        SearchPlayerRequest() : base() { }

        public SearchPlayerRequest(string playerName) {
            // The name is stored as given, with no trimming or checks here.
            this.playerName = playerName;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<SearchPlayerRequest>(this);
        }

        public override void Deserialize(string str) {
            var req = Deserialize<SearchPlayerRequest>(str);

            // If parsing returns null, playerName keeps its current value.
            if (req != null) {
                this.playerName = req.playerName;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new SearchPlayerRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.SearchPlayerOperation;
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
