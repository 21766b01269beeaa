/*
 * Maps an integer player icon ID to a Name, with a static Instance on the manager.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PlayerIconExcelEntity : DataWithID<int>
    {
        public PlayerIconExcelEntity()
        {

        }

        public override int ID
        {
            get { return Id; }
        }
        /// <summary>
        /// The ID column fills Id, which the ID override returns as the key, so rows with duplicate
        /// IDs resolve to the same key.
        /// </summary>
        [ProtoMember(10)]
        [CSVData("ID", Translator = "StringToInt")]
        public int Id { get; set; }
        [ProtoMember(20)]
        [CSVData("Name")]
        public string Name { get; set; }


    }

    public class PlayerIconExcelManager : DataWithIDManager<PlayerIconExcelEntity, int>
    {
        public static PlayerIconExcelManager Instance = new PlayerIconExcelManager();


    }
}
