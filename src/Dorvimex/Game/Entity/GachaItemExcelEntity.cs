using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// One prize a gacha or roulette pool can give: an item and its quantity, its weight among the
    /// other entries of its pool, and the campaign stage that must be cleared before it can come
    /// out ("0" for none).
    /// </summary>
    [ProtoContract]
    public class GachaItemExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        [ProtoMember(20)]
        [CSVData("itemId", Translator = "StringToInt")]
        public int itemId { get; set; }

        [ProtoMember(30)]
        [CSVData("itemQuantity", Translator = "StringToInt")]
        public int itemQuantity { get; set; }

        [ProtoMember(40)]
        [CSVData("itemChance", Translator = "StringToFloat")]
        public float itemChance { get; set; }

        [ProtoMember(50)]
        [CSVData("unlockNormalStage")]
        public string unlockNormalStage { get; set; }

        /// <summary>
        /// The prize as an item of the bag.
        /// </summary>
        public ItemDBEntity itemDBEntity
        {
            get { return new ItemDBEntity(itemId, itemQuantity); }
        }

        /// <summary>
        /// The stage named by unlockNormalStage; null for "0" or an unknown stage.
        /// </summary>
        public CampaignStageExcelEntity unlockStage
        {
            get { return CampaignStageExcelManager.Instance.GetDataByID(unlockNormalStage); }
        }

        /// <summary>
        /// A copy whose quantity can be changed without touching the table row.
        /// </summary>
        public GachaItemExcelEntity clone()
        {
            return (GachaItemExcelEntity)this.MemberwiseClone();
        }
    }

    public class GachaItemExcelManager : DataWithIDManager<GachaItemExcelEntity, int>
    {
        public static GachaItemExcelManager Instance = new GachaItemExcelManager();
    }
}
