using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;


namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 争霸玩法轮次表manager
    /// </summary>
    public class XopRivalRoundExcelManager : DataWithIDManager<XopRivalRoundExcelEntity, string>
    {
    }
}
