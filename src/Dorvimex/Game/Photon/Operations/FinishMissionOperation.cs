/*
 * Defines the request and response for finishing missions identified by integer ids. Both the
 * request and the response carry a list of mission ids, and the response adds a result code. Both
 * classes report the same operation code. CreateInstanceFromString builds a blank instance through
 * the private constructor and then fills it with Deserialize.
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
    public class FinishMissionRequest : RequestBase
    {
        /// <summary>
        /// A list, so one request can name several missions, e.g. [3, 7]. It starts empty, but the
        /// constructor stores the caller's list reference, including null.
        /// </summary>
        [ProtoMember(10)]
        public List<int> missionId = new List<int> ();
        
        private FinishMissionRequest ()
        {
            
        }
        
        public FinishMissionRequest (List<int> missionId)
        {
            this.missionId = missionId;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.FinishMissionOperation;
            }
        }

        /// <summary>
        /// Returns "MissionPage" as the constraint name.
        /// </summary>
        public override string levelConstraintName {
            get {
                return SubSystemType.MissionPage.ToString ();
            }
        }
        
        public override RequestBase CreateInstanceFromString (string str)
        {
            var instance = new FinishMissionRequest ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return FinishMissionRequest.Serialize<FinishMissionRequest> (this);
        }
        /// <summary>
        /// Takes over the parsed instance's list reference; if the helper returns null, the
        /// existing list stays.
        /// </summary>
        public override void Deserialize (string str)
        {
            FinishMissionRequest op = FinishMissionRequest.Deserialize<FinishMissionRequest> (str);
            if (op != null) {
              missionId = op.missionId;
            }
        }
    }

    [ProtoContract]
    public class FinishMissionResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        
        /// <summary>
        /// A list of mission ids under tag 20, returned next to the single result code, which
        /// covers the whole response.
        /// </summary>
        [ProtoMember(20)]
        public List<int> missionId = new List<int> ();
        
        private FinishMissionResponse ()
        {
            
        }
        public FinishMissionResponse (GameOPResultCode result, List<int> missionId)
        {
            this.result = result;
            this.missionId = missionId;
        }
        
        public override byte Code {
            get {
                return (byte)PhotonOperationCode.FinishMissionOperation;
            }
        }

        public override ResponseBase CreateInstanceFromString (string str)
        {
            var instance = new FinishMissionResponse ();
            instance.Deserialize (str);
            return instance;
        }
        
        public override string Serialize ()
        {
            return FinishMissionResponse.Serialize<FinishMissionResponse> (this);
        }
        /// <summary>
        /// Copies both fields from the parsed instance, sharing its list.
        /// </summary>
        public override void Deserialize (string str)
        {
            FinishMissionResponse op = FinishMissionResponse.Deserialize<FinishMissionResponse> (str);
            if (op != null) {
              result = op.result;
              missionId = op.missionId;
            }
        }
    }
}
