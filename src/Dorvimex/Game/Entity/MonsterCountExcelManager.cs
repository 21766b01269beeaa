/*
 * Collection of monster count rows keyed by their count.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    public class MonsterCountExcelManager : DataWithIDManager<MonsterCountExcelEntity, int>
    {
    }
}
