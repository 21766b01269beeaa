/*
 * Defines the hero property table, keyed by a string id, whose rows hold a picture name and a
 * property type and look up their localized name and description by id. HeroExcelEntity resolves
 * its property id lists against this table.
 */
using Dorvimex.Core.Data;
using ProtoBuf;
using MoreLinq;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Entity;
using Dorvimex.Game;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroPropertyExcelEntity : DataWithID<string>
    {
        /// <summary>
        /// Name and description use separate categories with the same id as the key.
        /// </summary>
        static string s_HeroPropertyNameCategory = "HeroPropertyNameCategory";
        static string s_HeroPropertyDescCategory = "HeroPropertyDescCategory";

        public override string ID { get { return this.id; } }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { set; get; }

        [CSVData("pic")]
        [ProtoMember(20)]
        public string pic { set; get; }

        [ProtoMember(30)]
        [CSVData("propertyType", Translator = "StringToEnumObject", EnumType = typeof(HeroPropertyType))]
        public HeroPropertyType propertyType { set; get; }

        public string getName
        {
            get {
                return Localizer.GetLocalization(s_HeroPropertyNameCategory, id.ToString());
            }
        }

        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_HeroPropertyDescCategory, id.ToString());
            }
        }
    }

    /// <summary>
    /// Declares no members of its own; lookups come from DataWithIDManager.
    /// </summary>
    public class HeroPropertyExcelManager : DataWithIDManager<HeroPropertyExcelEntity, string>
    {

    }
}
