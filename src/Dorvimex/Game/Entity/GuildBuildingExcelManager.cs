/*
 * Collection of guild building rows keyed by their int ID.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    public class GuildBuildingExcelManager : DataWithIDManager<GuildBuildingExcelEntity, int>
    {
    }
}
