/*
 * One guild building row, read from CSV columns through CSVData attributes and serialized through
 * protobuf. The id column serves as the row's ID, and the display name is looked up through
 * localization.
 */
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildBuildingExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Localization category under which building names are looked up by id.
        /// </summary>
        private static string s_name = "GuildBuildingNameCategory";

        public override int ID
        {
            get
            {
                return this.id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }
        
        /// <summary>
        /// Not stored, read from CSV or serialized; it is fetched from the localizer on each
        /// access, using the id as text.
        /// </summary>
        public string name
        {
            get
            {
                return Localizer.GetLocalization(s_name, id.ToString(), true);
            }
        }

        [CSVData("attribute")]
        [ProtoMember(30)]
        public string attribute { get; set; }
        
        [CSVData("picPrefix")]
        [ProtoMember(40)]
        public string picPrefix { get; set; }
    }
}
