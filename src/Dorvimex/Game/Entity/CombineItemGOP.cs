/*
 * Crafts an item from the material list in its table data and pays gold for each crafted unit.
 * execute checks subsystem access, the quantity, that the item has materials and that there is
 * enough gold. It then deletes each material through its own DeleteItemGOP and keeps every attempt
 * in a list. If a deletion fails or a material amount would overflow, the attempts made so far are
 * rolled back. Otherwise gold is deducted and the item is granted through GainItemGOP.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class CombineItemGOP : GameOPBase
    {
        public int itemId;
        public int costGold = 0;
        public int quantity = 1;
        
        public CombineItemGOP(int itemId, int quantity = 1)
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }
        
        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CombinePage.ToString();
            }     
        }  
        
        /// <summary>
        /// Builds a fresh ItemDBEntity on every read; its excelData supplies the material list and
        /// combineGoldPrice for itemId.
        /// </summary>
        public ItemDBEntity targetItem
        {
            get
            {
                ItemDBEntity itemData = new ItemDBEntity();
                itemData.itemId = itemId;
                itemData.quantity = quantity;
                return itemData;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (result == GameOPResultCode.NotExcute)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                if (null == targetItem)
                {
                    return result = GameOPResultCode.ItemNotFound;
                }

                if (quantity <= 0)
                {
                    return result = GameOPResultCode.ThisItemCannotBeCombined;
                }
	        
                if (0 == targetItem.excelData.combineMatrialsItemList.Count)
                {
                    return result = GameOPResultCode.ThisItemCannotBeCombined;
                }
	        
                // The product is computed in long so a large quantity cannot wrap an int: a price
                // of 50000 times 100000 is 5,000,000,000.
                if (playerData.getGoldValue() < (long)targetItem.excelData.combineGoldPrice * quantity)
                {
                    return result = GameOPResultCode.NoSufficentGold;
                }
	        
                GameOPResultCode r = GameOPResultCode.Success;

                List<DeleteItemGOP> deleteItemGOPList = new List<DeleteItemGOP>();

                foreach (ItemDBEntity item in targetItem.excelData.combineMatrialsItemList)
                {
                    // Per-material amount scaled by the number of crafted units, for example 3 per
                    // unit times quantity 4 needs 12. A value outside int range rejects the whole
                    // combine.
                    long materialQuantity = (long)item.quantity * quantity;

                    if (materialQuantity > int.MaxValue || materialQuantity < 0)
                    {
                        r = GameOPResultCode.ThisItemCannotBeCombined;

                        break;
                    }

                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, (int)materialQuantity);
                    deleteItemGOP.execute(playerData);

                    // Added before its result is checked, so a failed deletion is also rolled back
                    // below.
                    deleteItemGOPList.Add(deleteItemGOP);
                    
                    if(deleteItemGOP.result != GameOPResultCode.Success)
                    {
                        r = deleteItemGOP.result;
                        
                        break;
                    }
                }

                if(r == GameOPResultCode.Success)
                {
                    // Records the gold charged; both this and the deletion below use the int price
                    // times quantity.
                    costGold = targetItem.excelData.combineGoldPrice * quantity;
                    
                    DeleteItemGOP deleteGold = new DeleteItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, targetItem.excelData.combineGoldPrice * quantity);
                    deleteGold.execute(playerData);
                    
                    GainItemGOP glGainItemGOP = new GainItemGOP(itemId, quantity);
                    glGainItemGOP.execute(playerData);
                    
                    return result = GameOPResultCode.Success;
                }
                else
                {
                    // Undoes only the deletions attempted up to and including the failing one, in
                    // the order they ran.
                    foreach (DeleteItemGOP deleteItemGOPTemp in deleteItemGOPList)
                    {
                        deleteItemGOPTemp.rollback(playerData);
                    }

                    return result = r;
                }
            }
            
            return result;
        }
        
        /// <summary>
        /// Delegates to GameOPBase.rollback and adds no undo of its own.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return base.rollback(playerData);
        }
    }
}
