/*
 * Grants gold and materials taken from a hero's equipment combine costs, for the tutorial's second
 * phase. execute builds a HeroDBEntity in memory with heroId 1 and rank 1. For each item in its
 * equipItemDict it grants the item's combineGoldPrice under GameDefinitions.ITEM_GOLD_ID, then
 * each combine material. The hero itself is never added to playerData; only the granted items
 * change it.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 匯入新第二階段的玩家資料
    /// </summary>
    public class ImportTutorial_Phase2_GOP : GameOPBase
    {
        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return result = GameOPResultCode.PlayerLevelIsNotEnough;
            }

            HeroDBEntity testingHero = new HeroDBEntity();
            testingHero.heroId = 1;
            testingHero.rank = 1;

            GainItemGOP testingGOP;
            // The number of grants depends entirely on what equipItemDict holds after construction
            // and these two assignments. An empty dictionary grants nothing and still returns
            // Success.
            foreach (ItemDBEntity itemDBEntity in testingHero.equipItemDict.Values)
            {
                testingGOP = new GainItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, itemDBEntity.excelData.combineGoldPrice, 0f);
                testingGOP.execute(playerData);
                // Each material is granted with the itemId and quantity stored in the combine
                // list, without scaling.
                foreach (ItemDBEntity itemDBEntity2 in itemDBEntity.excelData.combineMatrialsItemList)
                {
                    testingGOP = new GainItemGOP(itemDBEntity2.itemId, itemDBEntity2.quantity, 0f);
                    testingGOP.execute(playerData);
                }
            }

            return result = GameOPResultCode.Success;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success)
            {
            }
            return result = GameOPResultCode.Success;
        }
    }
}
