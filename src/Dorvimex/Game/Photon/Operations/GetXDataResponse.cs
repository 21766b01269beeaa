/*
 * Reply to the GetXData operation carrying one XWholeDatas object under tag 10. Deserialize copies
 * that object from a temporary parsed instance, and CreateInstanceFromString wraps this for
 * callers holding only a string.
 */
namespace Dorvimex.Game.Photon.Operations {
    using Dorvimex.Core.Photon.Operations;
    using Dorvimex.Game.XData;
    using ProtoBuf;

    [ProtoContract]
    public class GetXDataResponse : ResponseBase {
        #region - Fields -
        /// <summary>
        /// Starts as a new object, so a blank instance has a non-null value until it is replaced.
        /// </summary>
        [ProtoMember(10)]
        public XWholeDatas xWholeDatas = new XWholeDatas();
        #endregion

        #region - Constructors -
        GetXDataResponse() : base() { }

        public GetXDataResponse(XWholeDatas xWholeDatas) {
            this.xWholeDatas = xWholeDatas;
        }
        #endregion

        #region - Methods -
        // Publics
        public override string Serialize() {
            return Serialize<GetXDataResponse>(this);
        }

        public override void Deserialize(string str) {
            var res = Deserialize<GetXDataResponse>(str);

            // If parsing returns null, the current value, possibly that default object, is kept.
            if (res != null) {
                // The parsed object is taken over by reference.
                this.xWholeDatas = res.xWholeDatas;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str) {
            var res = new GetXDataResponse();
            res.Deserialize(str);

            return res;
        }
        #endregion

        #region - Properties -
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.GetXDataOperation;
            }
        }
        #endregion
    }
}
