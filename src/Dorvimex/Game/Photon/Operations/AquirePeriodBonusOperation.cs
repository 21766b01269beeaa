/*
 * Defines the request and response for claiming a bonus tied to a period identified by a string.
 * The request names the period. The response returns the result, the same period id, the period's
 * bonus record and the list of items gained. Both classes use the same operation code. Strings are
 * produced and parsed through the base classes' generic helpers, and CreateInstanceFromString goes
 * through the private constructor and then Deserialize.
 */
using UnityEngine;
using System.Collections.Generic;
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
    public class AquirePeriodBonusRequest : RequestBase
    {
        /// <summary>
        /// String id of the period to claim; tag 10 on the wire, defaulting to empty rather than
        /// null.
        /// </summary>
        [ProtoMember(10)]
        public string periodId = string.Empty;
        
        private AquirePeriodBonusRequest ()
        {
            
        }
        
        public AquirePeriodBonusRequest (string periodId)
        {
            this.periodId = periodId;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AquirePeriodBonusOperation;
            }
        }

        /// <summary>
        /// Returns "NoConstraint", the enum name sent as this request's level constraint.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.NoConstraint.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new AquirePeriodBonusRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AquirePeriodBonusRequest.Serialize<AquirePeriodBonusRequest> (this);
        }
        public override void Deserialize (string str)
        {
            AquirePeriodBonusRequest op = AquirePeriodBonusRequest.Deserialize<AquirePeriodBonusRequest> (str);
            if (op != null) {
              periodId = op.periodId;
            }
        }
    }

    [ProtoContract]
    public class AquirePeriodBonusResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        /// <summary>
        /// Carries a period id back next to the result, under tag 15 between the result and the
        /// bonus record.
        /// </summary>
        [ProtoMember(15)]
        public string periodId = string.Empty;
        
        [ProtoMember(20)]
        public PeriodBonusDBEntity dbEntity;
        
        /// <summary>
        /// The initializer gives an empty list on a blank instance, but the public constructor
        /// stores the caller's list reference as is, so a null argument makes this null.
        /// </summary>
        [ProtoMember(30)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity> ();
        
        private AquirePeriodBonusResponse ()
        {
            
        }
        public AquirePeriodBonusResponse (GameOPResultCode result, string periodId, PeriodBonusDBEntity dbEntity, List<ItemDBEntity> gainItems)
        {
            this.result = result;
            this.periodId = periodId;
            this.dbEntity = dbEntity;
            this.gainItems = gainItems;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.AquirePeriodBonusOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new AquirePeriodBonusResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return AquirePeriodBonusResponse.Serialize<AquirePeriodBonusResponse> (this);
        }
        /// <summary>
        /// Assigns the parsed instance's list reference rather than copying items, so this object
        /// and the parsed one share the same gainItems list.
        /// </summary>
        public override void Deserialize (string str)
        {
            AquirePeriodBonusResponse op = AquirePeriodBonusResponse.Deserialize<AquirePeriodBonusResponse> (str);
            if (op != null) {
              result = op.result;
              periodId = op.periodId;
              dbEntity = op.dbEntity;
              gainItems = op.gainItems;
            }
        }
    }
}
