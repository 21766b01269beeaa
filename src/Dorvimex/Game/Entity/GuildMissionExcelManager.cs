/*
 * Collection of guild mission rows keyed by their int ID.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    public class GuildMissionExcelManager : DataWithIDManager<GuildMissionExcelEntity, int>
    {
    }
}
