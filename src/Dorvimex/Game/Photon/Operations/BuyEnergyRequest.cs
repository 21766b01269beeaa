/*
 * Defines a single request asking to buy energy, carrying only an integer count. Code returns the
 * energy-purchase operation code, and levelConstraintName reports the "BuyEnergy" constraint.
 * Serialize and Deserialize go through the base class's generic helpers, and
 * CreateInstanceFromString builds a blank instance via the private constructor before filling it.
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
    public class BuyEnergyRequest : RequestBase
    {
        /// <summary>
        /// Number requested under tag 10; the constructor stores it unchecked, so zero or negative
        /// values pass through as given.
        /// </summary>
        [ProtoMember(10)]
        public int count;
        
        private BuyEnergyRequest ()
        {
            
        }
        
        public BuyEnergyRequest (int count)
        {
            this.count = count;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.BuyEnergyOperation;
            }
        }

        public override string levelConstraintName {
            get {
                return SubSystemType.BuyEnergy.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new BuyEnergyRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return BuyEnergyRequest.Serialize<BuyEnergyRequest> (this);
        }
        /// <summary>
        /// If the helper returns null, count keeps its current value, which is 0 on an instance
        /// from the private constructor.
        /// </summary>
        public override void Deserialize (string str)
        {
            BuyEnergyRequest op = BuyEnergyRequest.Deserialize<BuyEnergyRequest> (str);
            if (op != null) {
              count = op.count;
            }
        }
    }
}
