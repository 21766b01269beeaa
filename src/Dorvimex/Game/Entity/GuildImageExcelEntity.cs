/*
 * Maps an integer guild image ID to a Name. The manager adds only a static Instance.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildImageExcelEntity : DataWithID<int> 
	{
		public GuildImageExcelEntity()
		{

		}
		
		public override int ID
		{
			get { return Id; }
		}
        /// <summary>
        /// The ID column fills Id, and the ID override returns it as the row key.
        /// </summary>
        [ProtoMember(10)]
        [CSVData("ID", Translator = "StringToInt")]
        public int Id { get; set; }
        [ProtoMember(20)]
        [CSVData("Name")]
        public string Name { get; set; }
		
	}

    public class GuildImageExcelManager : DataWithIDManager<GuildImageExcelEntity, int>
    {
        public static GuildImageExcelManager Instance = new GuildImageExcelManager();
		
    }
}
