/*
 * Defines the request and response for sending a customer-service message. The request wraps a
 * single CustomerServiceDBEntity under tag 20, and the response returns only a result code under
 * tag 10. Both report the same operation code. CreateInstanceFromString builds a blank instance
 * through the private constructor and then fills it through Deserialize.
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
    public class SendCustomerServiceRequest : RequestBase
    {
        /// <summary>
        /// No initializer, so content is null on an instance built by the private constructor until
        /// deserialization sets it.
        /// </summary>
        [ProtoMember(20)]
        public CustomerServiceDBEntity content;
        
        private SendCustomerServiceRequest ()
        {
            
        }
        
        public SendCustomerServiceRequest (CustomerServiceDBEntity content)
        {
            this.content = content;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.SendCustomerServiceOperation;
            }
        }

        /// <summary>
        /// Returns "NoConstraint" as this request's constraint name.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.NoConstraint.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new SendCustomerServiceRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return SendCustomerServiceRequest.Serialize<SendCustomerServiceRequest> (this);
        }
        /// <summary>
        /// Replaces content only when the helper returns a non-null instance; otherwise the current
        /// value stays.
        /// </summary>
        public override void Deserialize (string str)
        {
            SendCustomerServiceRequest op = SendCustomerServiceRequest.Deserialize<SendCustomerServiceRequest> (str);
            if (op != null) {
              content = op.content;
            }
        }
    }

    [ProtoContract]
    public class SendCustomerServiceResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        private SendCustomerServiceResponse ()
        {
            
        }
        public SendCustomerServiceResponse (GameOPResultCode result)
        {
            this.result = result;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.SendCustomerServiceOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new SendCustomerServiceResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return SendCustomerServiceResponse.Serialize<SendCustomerServiceResponse> (this);
        }
        /// <summary>
        /// Copies result from the parsed instance, leaving the current value unchanged if the
        /// helper returns null.
        /// </summary>
        public override void Deserialize (string str)
        {
            SendCustomerServiceResponse op = SendCustomerServiceResponse.Deserialize<SendCustomerServiceResponse> (str);
            if (op != null) {
              result = op.result;
            }
        }
    }
}
