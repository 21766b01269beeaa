/*
 * Deletes the consumed items first. It then reads the item's attributes and grants hero exp
 * through HeroGainExpGOP. An ItemIncreaseHeroExp attribute gives a flat baseValue per item. An
 * ItemIncreaseHeroLevel attribute gives the exp missing to reach a target level taken from the
 * hero level table. When the hero is already capped, or the gain reports a max-level code, the
 * deleted items are restored through deleteGop.rollback. Each branch returns, so at most one
 * attribute is acted on.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Spends a hero consumable to give a hero either a fixed amount of exp or enough exp to rise
    /// one level per item.
    /// </summary>
    public class ConsumeItemToHeroGOP : GameOPBase
    {
        public int heroId;
        public int itemId;
        public int quantity;
        /// <summary>
        /// Kept so callers can read the exp outcome after execute.
        /// </summary>
        public HeroGainExpGOP gainExpGOP;

        public ConsumeItemToHeroGOP(int heroId, int itemId, int quantity)
        {
            this.heroId = heroId;
            this.itemId = itemId;
            this.quantity = quantity;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.ItemPage.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Guards and effects run only on the first execute; later calls return the stored
            // result.
            if (result == GameOPResultCode.NotExcute)
            {
                if (playerData.isSubSystemAvalible(this.levelConstriantName) == false)
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;

                // Zero or negative quantities are rejected before anything is looked up or
                // deleted.
                if (quantity <= 0)
                    return result = GameOPResultCode.InvalidInput;

                ItemExcelEntity itemExcelEntity = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(itemId);
                if (itemExcelEntity == null)
                {
                    return result = GameOPResultCode.ItemNotFound;
                }
                if (itemExcelEntity.itemType == ItemType.HeroConsumable)
                {
                    if (!playerData.heroDictionary.ContainsKey(heroId))
                        return result = GameOPResultCode.HeroNotFound;
                    HeroDBEntity hero = playerData.heroDictionary[heroId];
                    //先扣除
                    DeleteItemGOP deleteGop = new DeleteItemGOP(itemId, quantity);
                    // If the player can't pay, nothing else happens. Later refusals call
                    // deleteGop.rollback to restore the items.
                    deleteGop.execute(playerData);

                    // The deletion's own failure code is passed through unchanged.
                    if (deleteGop.result != GameOPResultCode.Success)
                    {
                        return result = deleteGop.result;
                    }
                    // The first exp or level attribute met in the dictionary's enumeration order
                    // decides the outcome.
                    foreach (var value in itemExcelEntity.itemAttributes.Values)
                    {
                        if (value.attributeType == AttributeType.ItemIncreaseHeroExp)
                        {
                            // Example: baseValue 50 and quantity 3 gives 150 exp.
                            int exp = value.baseValue * quantity;
                            gainExpGOP = new HeroGainExpGOP(heroId, exp);
                            gainExpGOP.execute(playerData);
                            // Max-level results restore the items, but that code is still returned
                            // as the result.
                            if (gainExpGOP.result == GameOPResultCode.ReachMaxLevelByHeroLevel || gainExpGOP.result == GameOPResultCode.ReachMaxLevelByPlayerLevel)
                                deleteGop.rollback(playerData);

                            if (gainExpGOP.result.IsGeneralSuccsess())
                            {
                                // The tutorial flag check runs only on a successful gain.
                                CheckTutorialWhenSetPlayerFlag_GOP checker = new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_EXP");
                                checker.execute(playerData);
                            }

                            return result = gainExpGOP.result;

                        }
                        else if (value.attributeType == AttributeType.ItemIncreaseHeroLevel)
                        {
                            // Each of these three refusals restores the items before returning.
                            if (!hero.levelData.hasNextLevel)
                            {
                                deleteGop.rollback(playerData);
                                return result = GameOPResultCode.ReachMaxLevelByHeroLevel;
                            }
                            // baseValue is the item's level cap. A hero at level 20 using an item
                            // with cap 20 is refused.
                            if (hero.levelData.level >= value.baseValue)
                            {
                                deleteGop.rollback(playerData);
                                return result = GameOPResultCode.ReachMaxLevelByHeroLevel;
                            }
                            // requireLevel is the minimum hero level for the item.
                            if (hero.levelData.level < itemExcelEntity.requireLevel)
                            {
                                deleteGop.rollback(playerData);
                                return result = GameOPResultCode.HeroLevelIsNotEnough;
                            }

                            // Gives exactly the exp still missing to rise one level per item, up
                            // to the item's level cap (or the table's last level).
                            int targetLevel = System.Math.Min(hero.levelData.level + quantity, value.baseValue);
                            // Example: level 5, quantity 3, cap 6 gives a target of 6. The exp is
                            // the totalExp of the last table row at or below level 6, minus the
                            // hero's exp. Enumerable.Last throws if no row has level ≤ target.
                            int exp = System.Linq.Enumerable.Last(HeroLevelExcelManager.Instance.GetList, x => x.level <= targetLevel).totalExp - hero.exp;
                            gainExpGOP = new HeroGainExpGOP(heroId, exp);
                            gainExpGOP.execute(playerData);
                            // Same restore rule as the flat-exp branch.
                            if (gainExpGOP.result == GameOPResultCode.ReachMaxLevelByHeroLevel || gainExpGOP.result == GameOPResultCode.ReachMaxLevelByPlayerLevel)
                                deleteGop.rollback(playerData);

                            return result = gainExpGOP.result;
                        }
                    }
                }
                else return result = GameOPResultCode.ItemCannotBeConsumed;
            }
            // Reached on a repeat call, or when no attribute of either kind was found.
            return result;
        }

        /// <summary>
        /// Restores neither items nor exp; it only resets result.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.NotExcute;
        }
    }
}
