/*
 * Builds the list of roulettes a player can use right now and pairs each one with the operation
 * that enables it. The work runs only while result equals NotExcute. It first collects roulette
 * names from every enabled, working ExtraRoulette operation. It then resolves each name against
 * the roulette table and keeps only rows whose enableRule is XOpEnable. Finally it appends every
 * AlwaysEnable roulette with a locally built always-open operation keyed 0. The list is cleared
 * before it is refilled, so repeated runs do not pile up entries.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Data;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class AquireForRouletteGOP : GameOPBase
    {
        /// <summary>
        /// Each entry holds the operation key, the roulette row and the operation. Key 0 marks the
        /// always-open operation built in the last pass.
        /// </summary>
        public List<DorvimexTuple<int, RouletteExcelEntity, XOperationBase>> avalibleRoulettes = new List<DorvimexTuple<int, RouletteExcelEntity, XOperationBase>>();

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Roulette.ToString();
            }
        }
        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                // Pairs an operation with each roulette name in its gacha extensions, so one
                // operation can contribute several names.
                List<DorvimexTuple<XOperationBase, string>> terminalList = new List<DorvimexTuple<XOperationBase, string>>();
                foreach (XOperationBase xop in XOperationBaseManager.Instance.GetList)
                {
                    XOperationStatus xopStatus = xop.getOperationStatus(playerData.synchronizedNowTime, playerData);
                    if (!xop.isEnable || 
                        xopStatus != XOperationStatus.Working || 
                        xop.opeationType != XOpeartionType.ExtraRoulette)
                        continue;

                    foreach (XOperation_Gacha gachaEntity in xop.gachaExtendList)
                    {
                      terminalList.Add(new DorvimexTuple<XOperationBase, string>(xop, gachaEntity.gachaName));
                    }
                }
                avalibleRoulettes.Clear();
                foreach (var element in terminalList)
                {
                    // Names with no roulette row are dropped, and so are rows not gated by an
                    // operation. An AlwaysEnable row named by an operation therefore appears only
                    // through the pass below.
                    RouletteExcelEntity re = DataWithIDManager<RouletteExcelEntity, string>.Instance.GetDataByID(element.item2);
                    if (re != null &&
                        re.enableRule == GachaEnableMode.XOpEnable)
                    {
                        avalibleRoulettes.Add(new DorvimexTuple<int, RouletteExcelEntity, XOperationBase>(element.item1.key, re, element.item1));
                    }
                }

                foreach (var element in DataWithIDManager<RouletteExcelEntity, string>.Instance.GetList)
                {
                    if (element.enableRule == GachaEnableMode.AlwaysEnable)
                    {
                        // Built with key 0 so that always-enabled roulettes come back in the same
                        // tuple shape as operation-gated ones.
                        XOperationBase xop = new XOperationBase();
                        xop.key = 0;
                        xop.strWorkingTimeJudger = "AlwaysOpen";
                        xop.isEnable = true;
                        xop.isDisplayTime = false;
                        avalibleRoulettes.Add(new DorvimexTuple<int, RouletteExcelEntity, XOperationBase>(0, element, xop));

                    }
                }

                return GameOPResultCode.Success;
            }
            return GameOPResultCode.NotExcute;
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }
    
    }

}
