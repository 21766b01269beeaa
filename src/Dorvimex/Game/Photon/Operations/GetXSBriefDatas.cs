/*
 * Defines three protobuf messages. The first is a request under code 68 with no fields of its own.
 * The second is its response, holding a result code plus lists of campaign chapter and stage
 * entities. The third is a response under code 69 holding a result code and a single stage entity.
 * Each message becomes a string through Serialize and is rebuilt through CreateInstanceFromString,
 * which builds an empty instance and lets Deserialize copy the decoded members over. The response
 * lists start non-null, so a message with no elements still decodes to empty lists.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetXSBriefDatasRequest : RequestBase
    {
        private GetXSBriefDatasRequest()
        {
        }

        /// <summary>
        /// The argument is never read or stored, and the request declares no serialized members of
        /// its own.
        /// </summary>
        public GetXSBriefDatasRequest(int dummy)
        {
        }

        public override byte Code
        {
            get { return 68; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            GetXSBriefDatasRequest inst = new GetXSBriefDatasRequest();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<GetXSBriefDatasRequest>(this);
        }

        public override void Deserialize(string str)
        {
            GetXSBriefDatasRequest obj = Deserialize<GetXSBriefDatasRequest>(str);

            // Nothing is copied because the type has no fields, but the decode still runs on the
            // incoming string.
            if (obj != null)
            {
            }
        }
    }

    [ProtoContract]
    public class GetXSBriefDatasResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        [ProtoMember(15)]
        public List<CampaignChapterExcelEntity> chapterList = new List<CampaignChapterExcelEntity>();
        [ProtoMember(20)]
        public List<CampaignStageExcelEntity> stageList = new List<CampaignStageExcelEntity>();

        private GetXSBriefDatasResponse()
        {
        }

        public GetXSBriefDatasResponse(GameOPResultCode resultCode, List<CampaignChapterExcelEntity> chapterList, List<CampaignStageExcelEntity> stageList)
        {
            this.resultCode = resultCode;
            // The passed list is kept as is, not copied, so changes the caller makes before
            // Serialize show up in the message.
            this.chapterList = chapterList;
            this.stageList = stageList;
        }

        public override byte Code
        {
            get { return 68; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetXSBriefDatasResponse inst = new GetXSBriefDatasResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<GetXSBriefDatasResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetXSBriefDatasResponse obj = Deserialize<GetXSBriefDatasResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                // Takes over the list instances built inside the temporary decoded object, which
                // is then dropped.
                this.chapterList = obj.chapterList;
                this.stageList = obj.stageList;
            }
        }
    }

    /// <summary>
    /// This response-only type uses its own code, 69, rather than the 68 shared by the brief-data
    /// pair.
    /// </summary>
    [ProtoContract]
    public class GetXSDetailDataResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode resultCode;
        [ProtoMember(20)] public CampaignStageExcelEntity stage;


        private GetXSDetailDataResponse()
        {
        }

        public GetXSDetailDataResponse(GameOPResultCode resultCode, CampaignStageExcelEntity stage)
        {
            this.resultCode = resultCode;
            this.stage = stage;
        }

        public override byte Code
        {
            get { return 69; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetXSDetailDataResponse inst = new GetXSDetailDataResponse();
            inst.Deserialize(str);

            return inst;
        }

        public override string Serialize()
        {
            return Serialize<GetXSDetailDataResponse>(this);
        }

        public override void Deserialize(string str)
        {
            GetXSDetailDataResponse obj = Deserialize<GetXSDetailDataResponse>(str);

            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.stage = obj.stage;
            }
        }
    }
}
