/*
 * Defines only the response for a register-purchase check. It carries a single result code under
 * tag 20 and reports the matching operation code. Serialization goes through the base class's
 * generic string helpers, and CreateInstanceFromString builds a blank instance and fills it
 * through Deserialize.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Photon;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.UI;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class CheckRegisterPurchaseResponse : ResponseBase
    {
        /// <summary>
        /// The wire tag is 20 even though this is the only member; the tag number, not the field's
        /// position, identifies it in the message.
        /// </summary>
        [ProtoMember(20)]
        public GameOPResultCode result;
        
        private CheckRegisterPurchaseResponse ()
        {
            
        }
        public CheckRegisterPurchaseResponse (GameOPResultCode result)
        {
            this.result = result;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.CheckRegisterPurchaseOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new CheckRegisterPurchaseResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return CheckRegisterPurchaseResponse.Serialize<CheckRegisterPurchaseResponse> (this);
        }
        /// <summary>
        /// Overwrites result only when the helper returns a non-null instance; otherwise the
        /// current value stays.
        /// </summary>
        public override void Deserialize (string str)
        {
            CheckRegisterPurchaseResponse op = CheckRegisterPurchaseResponse.Deserialize<CheckRegisterPurchaseResponse> (str);
            if (op != null) {
              result = op.result;
            }
        }
    }
}
