using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;


namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 排行榜定义表管理
    /// </summary>
    public class XopLeaderboardExcelManager : DataWithIDManager<XopLeaderboardExcelEntity, int>
    {
    }
}
