/*
 * Holds a response with code 51 made of a result code, an integer progress value and an item list,
 * and converts it to and from a string through OperationBase using the ProtoBuf member tags below.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoBuf.ProtoContract]
    public class OpenFarQuestChestResponse : ResponseBase
    {
        /// <summary>
        /// The tags 10, 20 and 30 identify the fields in serialized data, so changing one stops
        /// older strings from mapping onto that field.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
        public GameOPResultCode result;

        [ProtoBuf.ProtoMember(20)]
        public int farQuestChestProgress;

        [ProtoBuf.ProtoMember(30)]
        public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

        private OpenFarQuestChestResponse() { }
        public OpenFarQuestChestResponse(GameOPResultCode result, int farQuestChestProgress, List<ItemDBEntity> itemList)
        {
            this.result = result;
            this.farQuestChestProgress = farQuestChestProgress;
            // Stores the caller's list reference as given, so a null argument replaces the default
            // empty list.
            this.itemList = itemList;
        }

        public override byte Code
        {
            get
            {
                return 51;
            }
        }
        /// <summary>
        /// Builds an empty instance and fills it, so unparsed input yields defaults: an empty
        /// itemList and zero progress.
        /// </summary>
        public override ResponseBase CreateInstanceFromString(string str)
        {
            OpenFarQuestChestResponse _Response = new OpenFarQuestChestResponse();
            _Response.Deserialize(str);

            return _Response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        public override void Deserialize(string str)
        {
            OpenFarQuestChestResponse obj = OperationBase.Deserialize<OpenFarQuestChestResponse>(str);

            // When deserialization returns null, the current field values are kept.
            if (obj != null)
            {
                this.result = obj.result;
                this.farQuestChestProgress = obj.farQuestChestProgress;
                this.itemList = obj.itemList;
            }
        }
    }
}
