/*
 * Buys one roulette draw, charging either the alternative price or a tiered price that depends on
 * the current draw count. It first runs a RefreshSingleRouletteGOP with manual refresh off. That
 * step loads the roulette row and the player's per-operation record, and may reset the counters;
 * if it does not succeed, the purchase returns NotExcute. The cost item is then removed through
 * DeleteItemGOP. Only the tiered path increments drawCounter, so alternative payments do not count
 * toward the VIP draw limit.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    public class BuyOneRouletteGOP : GameOPBase
    {
        public string rouletteId = string.Empty;

        public int xopId;

        public bool isPayAlternative;

        public RefreshSingleRouletteGOP check;

        public ItemDBEntity deleteItemObject;

        public bool shouldAddCounter;

        public BuyOneRouletteGOP(string rouletteId, int xopId, bool isPayAlternative)
        {
            this.rouletteId = rouletteId;
            this.xopId = xopId;
            this.isPayAlternative = isPayAlternative;
        }
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.Roulette.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            check  = new RefreshSingleRouletteGOP(this.rouletteId,this.xopId,false);
            check.execute(playerData);
            if (!check.result.IsGeneralSuccsess())
                return result = GameOPResultCode.NotExcute;

            if (isPayAlternative)
            {
                deleteItemObject = check.excel.alternativePrice;
                shouldAddCounter = false;
            }
            else
            {
                int maxV = playerData.playerDBEntity.VIPLevelData.vipExcelData.routelleMaxCount;
                int count = check.dbData.drawCounter;
                // The VIP limit is checked before pricing. For example, with routelleMaxCount 5
                // and drawCounter 5 the purchase is refused, while drawCounter 4 buys at the price
                // for index 4 and then becomes 5.
                if (count >= maxV)
                    return result = GameOPResultCode.BuyRoutelleReachMaximumCount;

                deleteItemObject = check.excel.getPriceItem(count);
                shouldAddCounter = true;
            }

            DeleteItemGOP deleteGOP = new DeleteItemGOP(deleteItemObject.itemId, deleteItemObject.quantity);

            GameOPResultCode tResult = deleteGOP.execute(playerData);
            if (tResult.IsGeneralSuccsess())
            {

                if (shouldAddCounter)
                {
                    // The counter rises only after the item deletion succeeds, so a failed payment
                    // leaves it unchanged.
                    check.dbData.drawCounter += 1;
                }
                return result = GameOPResultCode.Success;
            }
            else
            {
                return result = tResult;
            }
        }
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotSupportRollback;
        }

    }

}
