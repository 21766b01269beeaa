/*
 * Request for the RefreshSingleRoulette operation code carrying a roulette id, an integer id and a
 * manual-refresh flag under tags 10 to 30. CreateInstanceFromString starts from the private
 * constructor's defaults, which are an empty id, 0 and false, and Deserialize overwrites them when
 * parsing returns an object.
 */
namespace Dorvimex.Game.Photon.Operations {
    using System;
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.Utilities;
    using ProtoBuf;

    [ProtoContract]
    public class RefreshSingleRouletteRequest : RequestBase {
        #region - Fields -
        [ProtoMember(10)]
        public string rouletteId = string.Empty;
        [ProtoMember(20)]
        public int xopId = 0;
        /// <summary>
        /// Defaults to false, so a blank instance does not report a manual refresh.
        /// </summary>
        [ProtoMember(30)]
        public bool isManualRefresh = false;
        #endregion

        #region - Constructors -
        RefreshSingleRouletteRequest() : base() { }

        public RefreshSingleRouletteRequest(string rouletteId, int xopId, bool isManualRefresh)
            : base() {
            this.rouletteId = rouletteId;
            this.xopId = xopId;
            this.isManualRefresh = isManualRefresh;
        }
        #endregion

        #region - Methods -
        public override string Serialize() {
            return Serialize<RefreshSingleRouletteRequest>(this);
        }

        public override void Deserialize(string str) {
            RefreshSingleRouletteRequest req = Deserialize<RefreshSingleRouletteRequest>(str);

            // All three fields are copied together or not at all.
            if (req != null) {
                this.rouletteId = req.rouletteId;
                this.xopId = req.xopId;
                this.isManualRefresh = req.isManualRefresh;
            }
        }

        public override RequestBase CreateInstanceFromString(string str) {
            var req = new RefreshSingleRouletteRequest();
            req.Deserialize(str);

            return req;
        }
        #endregion
        
        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.RefreshSingleRouletteOperation;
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
