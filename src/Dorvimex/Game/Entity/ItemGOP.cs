/*
 * Items in a player's in-memory data are consumed, deleted singly or in batches, gained and sold
 * here, and each operation is a GameOPBase whose result field gates both execute and rollback.
 * Consuming and selling are built from DeleteItemGOP and GainItemGOP: they run a child operation,
 * check its code, and call the child's rollback to undo the item change when a later step fails.
 * All of these operations share playerData.itemDictionary, the mission and history counters on
 * missionController, and item logs made through DataFactoryBase.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    ///<summary>
    /// Player Consume Item To Player 
    ///<summary>
    ///<summary>
    public class ConsumeItemToPlayerGOP : GameOPBase
    {
        /// <summary>
        /// The item to consume and how many units; quantity also multiplies each attribute's
        /// baseValue when energy or exp is granted.
        /// </summary>
        public int itemId;
        public int quantity;
        
        public ConsumeItemToPlayerGOP(int itemId, int quantity)
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }

        /// <summary>
        /// The name passed to isSubSystemAvalible, so consuming is blocked until the ItemPage
        /// sub-system is open for the player.
        /// </summary>
        public override string levelConstriantName {
            get {
                return SubSystemType.ItemPage.ToString();
            }
        }
        /// <summary>
        /// Work happens only while result is NotExcute; any later call returns the stored result
        /// without touching player data again.
        /// </summary>
        public override GameOPResultCode execute(PlayerData playerData) 
        {
            if (result == GameOPResultCode.NotExcute) {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    result = GameOPResultCode.PlayerLevelIsNotEnough;
                    return result;
                }
                // The static item definition is looked up by id; a missing definition stops the
                // operation before anything is removed.
                ItemExcelEntity itemExcel = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(itemId);
                if (itemExcel == null) {
                    result = GameOPResultCode.ItemNotFound;
                    return result;
                }
                
                // The item's requireLevel is compared with the player's level and reuses the same
                // code as the sub-system gate, so callers cannot tell the two cases apart.
                if (itemExcel.requireLevel > playerData.playerDBEntity.levelData.level) {
                    result = GameOPResultCode.PlayerLevelIsNotEnough;
                    return result;
                }
                
                // Only these three item types can be consumed; every other type ends with
                // ItemCannotBeConsumed and no data changes.
                if(itemExcel.itemType == ItemType.PlayerConsumable ||
                   itemExcel.itemType == ItemType.SpecialConsumable || 
                   itemExcel.itemType == ItemType.PlayerConsumable2)
                {
                    // The items are removed before any effect is applied, so every failure path
                    // below calls deleteItemGOP.rollback to give them back; a failed delete (for
                    // example too few owned) returns its own code directly.
                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(itemId, quantity);
                    deleteItemGOP.execute(playerData);
                    if (deleteItemGOP.result != GameOPResultCode.Success) {
                        return result = deleteItemGOP.result;
                    }
                    // Deal Effect
                    foreach (ItemAttribute attribute in itemExcel.itemAttributesList) {
                        GameOPResultCode executeResult = GameOPResultCode.NotExcute;
                        // Gacha attributes change nothing here and simply count as success, as
                        // DirectGainItem does below.
                        if (attribute.attributeType == AttributeType.PlayerItemGacha)
						{
                            executeResult = GameOPResultCode.Success;
                        }
                        // Add Energy
                        else if (attribute.attributeType == AttributeType.PlayerItemEnergy)
                        {
                            // For example a baseValue of 20 with quantity 3 grants 60 energy
                            // through GainEnergyGOP, and that operation's result decides success.
                            int gainEnergyQuantity = attribute.baseValue* quantity;
                            GainEnergyGOP gainEnergy = new GainEnergyGOP(gainEnergyQuantity);
                            gainEnergy.execute(playerData);
							executeResult = gainEnergy.result;
						}
                        // Add Player Exp
                        else if (attribute.attributeType == AttributeType.PlayerItemExp)
                        {
                            int gainPlayerExpQuantity = attribute.baseValue* quantity;
                            PlayerGainExpGOP playerGainExpGOP = new PlayerGainExpGOP(gainPlayerExpQuantity);
                            playerGainExpGOP.execute(playerData);
                            // At the level cap the deleted items are restored, yet the check below
                            // does not treat ReachMaxPlayerLevel as a failure, so the loop
                            // continues; after this rollback the delete operation's result is
                            // NotExcute, so further rollback calls on it restore nothing.
                            if (playerGainExpGOP.result == GameOPResultCode.ReachMaxPlayerLevel) {
                                deleteItemGOP.rollback(playerData);    
                            }
                            executeResult = playerGainExpGOP.result;
                        }
                        else if (attribute.attributeType == AttributeType.DirectGainItem)
                        {
                            executeResult = GameOPResultCode.Success;
                        }
                        else if (attribute.attributeType == AttributeType.UnlockDecoration){
                            // For this attribute type baseValue holds a decoration id rather than
                            // an amount.
                            int decorationId = attribute.baseValue;
                            DecorationExcelEntity decorationExcelEntity = DecorationExcelManager.Instance.GetDataByID(decorationId);
                            // An unknown decoration id returns the items and stops.
                            if (decorationExcelEntity == null) {
                                deleteItemGOP.rollback(playerData); 
                                result = GameOPResultCode.DecorationNotExist;
                                return result;
                            }
                            // A decoration already in decorationTable cannot be unlocked twice, so
                            // the items are returned.
                            if (playerData.decorationTable.ContainsKey(decorationId))
                            {
                                deleteItemGOP.rollback(playerData);
                                result = GameOPResultCode.DecorationAlreadyUnlock;
                                return result;
                            }
                            // The new record is keyed by decorationId in decorationTable, which is
                            // what the duplicate check above relies on.
                            DecorationDBEntity newDecorationDBEntity = DataFactoryBase.Instance.createDecorationData(playerData);
                            newDecorationDBEntity.decorationId = decorationExcelEntity.id;
                            // Only frame and icon decorations are marked ItemUnlock; other types
                            // are still added to the table but marked NotUnlock.
                            if(decorationExcelEntity.decorationType == DecorationType.PlayerFrame ||
                                decorationExcelEntity.decorationType == DecorationType.PlayerIcon) {
                                newDecorationDBEntity.decorationUnlock = DecorationUnlockType.ItemUnlock;
                            } else {
                                newDecorationDBEntity.decorationUnlock = DecorationUnlockType.NotUnlock;
                            }
                            // The unlock time comes from the player's synchronized clock instead
                            // of the local one.
                            newDecorationDBEntity.unlockTime = playerData.synchronizedNowTime;
                            playerData.decorationTable.Add(newDecorationDBEntity.decorationId, newDecorationDBEntity);
                            // Returning here skips any attributes listed after the unlock, and the
                            // result is SuccessUnlock rather than Success.
                            result = GameOPResultCode.SuccessUnlock;
                            return result;
                        } else {
                            // Attribute types not handled above yield NotExcute, which then goes
                            // through the same failure check as real results.
                            executeResult = GameOPResultCode.NotExcute;
                        }
                        // A code that is not a general success, apart from the level-cap code,
                        // restores the items and becomes the result of the whole consume.
                        if (!executeResult.IsGeneralSuccsess() && executeResult != GameOPResultCode.ReachMaxPlayerLevel) {
                            deleteItemGOP.rollback(playerData);
                            result = executeResult;
                            return result;
                        }
                    }
                    // Reached only after every attribute passed the check above.
                    result = GameOPResultCode.Success;
                    return result;
                }
                else
                {
                    result = GameOPResultCode.ItemCannotBeConsumed;
                    return result;
                }
            }
            return result;
        }
        /// <summary>
        /// Only the state is reset; neither the consumed items nor the applied effects are given
        /// back here.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            result = GameOPResultCode.NotExcute;
            return result;
        }
			
        
    }

    ///<summary>
    /// Player Delete Item 
    ///<summary>
    ///<summary>
    public class DeleteItemGOP : GameOPBase
    {
        /// <summary>
        /// The item to remove and how many; quantity must be positive to pass checkDeletable.
        /// </summary>
        public int itemId;
        public int quantity;
        ///outcome
        private LogItemDBEntity itemLog;
        
        public DeleteItemGOP(int itemId, int quantity)
        {
            this.itemId = itemId;
            this.quantity = quantity;
        }

        public override string levelConstriantName {
            get {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// A new ItemDBEntity is built on every access, and it is used only for its excelData and
        /// itemId; its playerKey is not set.
        /// </summary>
        public ItemDBEntity targetItem {
            get {
                ItemDBEntity item = new ItemDBEntity();
                item.itemId = itemId;
                item.quantity = quantity;
                return item;
            }
        }

        /// <summary>
        /// Validation without changing quantities, in this order: sub-system gate, item definition
        /// exists, positive quantity, enough owned. Failures are stored in result, but success is
        /// returned without storing it, so execute still sees NotExcute afterwards. For example,
        /// owning 5 gold and deleting 8 gives NoSufficentGold.
        /// </summary>
        public GameOPResultCode checkDeletable(PlayerData playerData) {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                result = GameOPResultCode.PlayerLevelIsNotEnough;
                return result;
            }
            // playerId is recorded even when the later checks fail.
            playerId = playerData.playerDBEntity.playerKey;
            if (targetItem.excelData == null) {
                result = GameOPResultCode.ItemNotFound;
                return result;
            }
            
            // Zero or negative amounts are rejected, because the subtraction in execute would
            // otherwise add items.
            if (quantity <= 0) {
                result = GameOPResultCode.InvalidInput;
                return result;
            }
            // Gold and diamond shortages get their own codes; every other item shares
            // NoSufficentItems.
            if (playerData.getItemQuantity(itemId) < quantity) {
                if (itemId == GameDefinitions.Instance.ITEM_GOLD_ID) {
                    result = GameOPResultCode.NoSufficentGold;
                    return result;
                } else if (itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID) {
                    result = GameOPResultCode.NoSufficentDiamond;
					return result;
				}else {
                    result = GameOPResultCode.NoSufficentItems;
					return result;
				}
			}
			
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData) 
        {
            if (result == GameOPResultCode.NotExcute) {
                // The dictionary lookups below index itemDictionary directly and depend on this
                // check having passed.
                GameOPResultCode checkResult = checkDeletable(playerData);
                if (!checkResult.IsGeneralSuccsess()) {
                    return result = checkResult;
                }
                
                // Snapshots taken before and after the subtraction become the old and new values
                // in the item log.
                ItemDBEntity oldItem = new ItemDBEntity {
                    itemId=itemId,
                    quantity = playerData.itemDictionary[itemId].quantity,
                    quantityPoint = playerData.itemDictionary[itemId].quantityPoint
                };
                // The entry stays in the dictionary even when its quantity reaches zero.
                playerData.itemDictionary[itemId].quantity -= quantity;
                // Spending is counted for missions and history; rollback subtracts these same
                // amounts with negative values.
                playerData.missionController.addMissionCount(MissionRequireType.SpendItemCount, quantity, targetItem.itemId.ToString());
                playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.SpendItem, targetItem.itemId, quantity);
                ItemDBEntity newItem = new ItemDBEntity {
                    itemId=itemId,
                    quantity = playerData.itemDictionary[itemId].quantity,
                    quantityPoint = playerData.itemDictionary[itemId].quantityPoint
                };
                itemLog = DataFactoryBase.Instance.createItemLog(playerData, this, oldItem, newItem);
                
                result = GameOPResultCode.Success;
                return result;
            }
            // A repeat call deletes nothing and resets result to NotExcute, after which rollback
            // no longer restores this deletion.
            result = GameOPResultCode.NotExcute;
            return result;
        }
        /// <summary>
        /// Restoration happens only after a successful execute; the entry is recreated at quantity
        /// 0 if it has since left the dictionary. The mission and history counts are reversed, the
        /// log is deleted, and resetting to NotExcute makes a second rollback a no-op.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success) {
                if (!playerData.itemDictionary.ContainsKey(itemId))
                {
                    ItemDBEntity item = DataFactoryBase.Instance.createItem(playerData ,playerData.playerDBEntity);
                    item.itemId = itemId;
                    item.quantity = 0;
                    playerData.itemDictionary.Add(itemId, item);
                }
                playerData.itemDictionary[itemId].quantity=playerData.itemDictionary[itemId].quantity+quantity;
                playerData.missionController.addMissionCount(MissionRequireType.SpendItemCount, -1 * quantity, targetItem.itemId.ToString());
                playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.SpendItem, targetItem.itemId, -1*quantity);
                if (itemLog != null) {
                    DataFactoryBase.Instance.deleteItemLog(playerData, itemLog);
                    itemLog = null;
                }
            }
            result = GameOPResultCode.NotExcute;
            return result;
        }
    }

    ///<summary>
    /// Player Delete Multi Item 
    ///<summary>
    ///<summary>
    public class DeleteMultiItemGOP : GameOPBase
    {
        /// <summary>
        /// Entries after construction are unique by itemId, with quantities summed.
        /// </summary>
        public List<ItemDBEntity> targetItemList = new List<ItemDBEntity>();
        /// <summary>
        /// Each child delete that ran, kept so rollback can undo them in the same order.
        /// </summary>
        private List<DeleteItemGOP> executedDeleteList = new List<DeleteItemGOP>();

        ///outcome
        private LogItemDBEntity itemLog;
        
        /// <summary>
        /// Entries with the same itemId are merged, for example [(5,2),(7,1),(5,3)] becomes
        /// [(5,5),(7,1)]. The first entry for an id is the caller's own object, so merging raises
        /// that object's quantity. A null list leaves the target list empty.
        /// </summary>
        public DeleteMultiItemGOP(List<ItemDBEntity> targetItemList)
        {
            this.targetItemList = new List<ItemDBEntity>();
            if (targetItemList != null) {
                foreach (ItemDBEntity item in targetItemList) {
                    ItemDBEntity oldItem = this.targetItemList.Find((i)=> {return i.itemId == item.itemId;});
                    if (oldItem != null) {
                        oldItem.quantity += item.quantity;
                    } else {
                        this.targetItemList.Add(item);
                    }
                }
            }
        }

        public override string levelConstriantName {
            get {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// Each merged entry is checked with a throwaway DeleteItemGOP, so the summed amount per id
        /// is what must be owned; any failure, even an unknown item, is reported as
        /// NoSufficentItems.
        /// </summary>
        public GameOPResultCode checkDeletable(PlayerData playerData) {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                result = GameOPResultCode.PlayerLevelIsNotEnough;
                return result;
            }
            playerId = playerData.playerDBEntity.playerKey;
            foreach (ItemDBEntity item in targetItemList) {
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity);
                if (!deleteItemGOP.checkDeletable(playerData).IsGeneralSuccsess()) {
                    result = GameOPResultCode.NoSufficentItems;
                    return result;
                }
            }
            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData) 
        {
            if (result == GameOPResultCode.NotExcute) {
                GameOPResultCode checkResult = checkDeletable(playerData);
                if (!checkResult.IsGeneralSuccsess()) {
                    return result = checkResult;
                }
                // Child results are not checked here, because the check above already passed for
                // every entry.
                foreach (ItemDBEntity item in targetItemList) {
                    DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId, item.quantity);
                    deleteItemGOP.execute(playerData);
                    executedDeleteList.Add(deleteItemGOP);
                }
                result = GameOPResultCode.Success;
                return result;
            }
            return result;
        }
        /// <summary>
        /// Every recorded child delete is rolled back and the list is cleared, so items are
        /// returned only once.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success) {
                foreach (DeleteItemGOP deleteItemGOP in executedDeleteList) {
                    deleteItemGOP.rollback(playerData);
                }
                executedDeleteList.Clear();
            }
            result = GameOPResultCode.NotExcute;
            return result;
        }
    }

    ///<summary>
    /// Player Gain Item 
    ///<summary>
    ///<summary>
    public class GainItemGOP : GameOPBase
    {
        public int itemId;
        public int quantity;
        /// <summary>
        /// Fractional amount added to the stored point value; refreshQuantityAndPoint later turns
        /// points into whole units.
        /// </summary>
        public float quantityPoint;
        
        ///outcome
        public ItemDBEntity resultItemInQuantity;

        public GainItemGOP(int itemId, int quantity, float quantityPoint = 0)
        {
            this.itemId = itemId;
            this.quantity = quantity;
            this.quantityPoint = quantityPoint;
        }

        /// <summary>
        /// Copies id, quantity and points from the given entity; a null item throws here.
        /// </summary>
        public GainItemGOP(ItemDBEntity item) {
            this.itemId = item.itemId;
            this.quantity = item.quantity;
            this.quantityPoint = item.quantityPoint;
        }

        public override string levelConstriantName {
            get {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// playerKey comes from playerId, which execute sets, so it is only meaningful after that
        /// point.
        /// </summary>
        public ItemDBEntity targetItem {
            get {
                ItemDBEntity item = new ItemDBEntity();
                item.playerKey = playerId;
                item.itemId = itemId;
                item.quantity = quantity;
                item.quantityPoint = quantityPoint;
                return item;
            }
        }
        /// <summary>
        /// The log and final result steps below run even on a repeat call; in that case oldItem is
        /// null when the log is created.
        /// </summary>
        public override GameOPResultCode execute(PlayerData playerData) 
        {
            ItemDBEntity oldItem = null;
            ItemDBEntity newItem = null;
            if (result == GameOPResultCode.NotExcute) {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    result = GameOPResultCode.PlayerLevelIsNotEnough;
                    return result;
                }
                playerId = playerData.playerDBEntity.playerKey;
                if (targetItem.excelData == null) {
                    result = GameOPResultCode.ItemNotFound;
                    return result;
                }

                // An owned item has quantity and points added to it; otherwise a new entry is made
                // through the factory with enchantValue 0.
                if (playerData.itemDictionary.ContainsKey(targetItem.itemId))
                {
                    oldItem = new ItemDBEntity{itemId = targetItem.itemId, quantity = playerData.itemDictionary[targetItem.itemId].quantity, quantityPoint = playerData.itemDictionary[targetItem.itemId].quantityPoint};
                    playerData.itemDictionary[targetItem.itemId].quantity += targetItem.quantity;
                    playerData.itemDictionary[targetItem.itemId].quantityPoint += targetItem.quantityPoint;
                }
                else
                {
                    oldItem = new ItemDBEntity{itemId = targetItem.itemId, quantity = 0, quantityPoint = 0};
                    ItemDBEntity item = DataFactoryBase.Instance.createItem(playerData, playerData.playerDBEntity);
                    item.itemId = itemId;
                    item.quantity = quantity;
                    item.quantityPoint = quantityPoint;
                    item.enchantValue = 0;
                    playerData.itemDictionary.Add(itemId, item);
                }
                resultItemInQuantity = new ItemDBEntity();
                resultItemInQuantity.itemId = itemId;
                // For example, gaining 3 when refreshQuantityAndPoint returns 1 gives a
                // resultQuantity of 4, and mission and history counts only grow when this is
                // positive.
                int lastPointToQuantity = playerData.itemDictionary[targetItem.itemId].refreshQuantityAndPoint();
                int resultQuantity = this.quantity + lastPointToQuantity;
                resultItemInQuantity.quantity = resultQuantity;
                if (resultQuantity>0) {
                    playerData.missionController.addMissionCount(MissionRequireType.ObtainItemCount, resultQuantity, targetItem.itemId.ToString());
                    playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.ObtainItem, targetItem.itemId, resultQuantity);
                    if (targetItem.excelData.itemType == ItemType.HeroSoulGem) {
                        playerData.missionController.addMissionCount(MissionRequireType.ObtainHeroSoulGemCount, resultQuantity, string.Empty);
                    }
                }
                // After Gain Item (quantity) 
                if (resultItemInQuantity.quantity > 0) {
                    // These item types are turned into effects: the whole stored stack, not only
                    // the amount just gained, is handed to the effect and the stack is set to
                    // zero.
                    switch (targetItem.excelData.itemType)
                    {
                    case ItemType.PlayerEnergy:
                        int getEnergy = playerData.itemDictionary[targetItem.itemId].quantity;
                        playerData.itemDictionary[targetItem.itemId].quantity = 0;
                        GainEnergyGOP gainEnergy = new GainEnergyGOP(getEnergy);
                        result = gainEnergy.execute(playerData);
                        break;
                    case ItemType.PlayerExp:
                        int getExp = playerData.itemDictionary[targetItem.itemId].quantity;
                        playerData.itemDictionary[targetItem.itemId].quantity = 0;
                        PlayerGainExpGOP getExpGOP = new PlayerGainExpGOP(getExp);
                        result = getExpGOP.execute(playerData);
                        break;
                    case ItemType.ItemOmniSoulGem:
                        // 頂階英靈寶石什麼事都不做
                        break;
                    case ItemType.SellForGold:
                        // 賣錢道具什麼事都不做
                        break;
                    case ItemType.FullHero:
                        // remove and gain hero again
                        if(targetItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHero)) {
                            int heroQuantity = playerData.itemDictionary[targetItem.itemId].quantity;
                            playerData.itemDictionary[targetItem.itemId].quantity = 0;
                            GameOPResultCode heroGOPResult = GameOPResultCode.NotExcute;
                            ItemAttribute attr = targetItem.excelData.itemAttributes[AttributeType.ItemHero];
                            // One GainHeroGOP runs per unit, and result keeps only the code from
                            // the last call.
                            for (var i = 0; i < heroQuantity; i++) {
                                GainHeroGOP gainHeroGOP = new GainHeroGOP(attr.baseValue);
                                heroGOPResult = gainHeroGOP.execute(playerData);
                            }
                            result = heroGOPResult;
                        }
                        break;
                    case ItemType.GuildExp:
                        // Add Guild Exp
                        int gainGuildExpCount = playerData.itemDictionary[targetItem.itemId].quantity;
                        playerData.itemDictionary[targetItem.itemId].quantity = 0;
                        // Guild exp is applied only when guild data exists and the player's
                        // position ranks above AwaitForJoin; otherwise it is dropped, yet the
                        // result is still Success.
                        if (playerData.guildContainer.guildData != null && playerData.guildContainer.selfData.guildPosition > GuildPositionType.AwaitForJoin) {
                            playerData.guildContainer.addGuildExp(gainGuildExpCount);
                        }
                        result = GameOPResultCode.Success;
                        break;
                    default:
                        break;
                    }
                }
            }
            // Create log after ensured the quantity is correct
            
			if (playerData.itemDictionary.ContainsKey(targetItem.itemId))
			{
				// This snapshot is taken after the conversions, so converted types are logged with
				// quantity 0.
				newItem = new ItemDBEntity{itemId = targetItem.itemId, quantity = playerData.itemDictionary[targetItem.itemId].quantity, quantityPoint = playerData.itemDictionary[targetItem.itemId].quantityPoint};
			}
			else {
				newItem = new ItemDBEntity{itemId = targetItem.itemId, quantity = 0, quantityPoint = 0};
			}
            DataFactoryBase.Instance.createItemLog(playerData, this, oldItem, newItem);
            
            // NotExcute and general-success codes become Success; a failure code from a child
            // operation is kept, although the item was still added.
            if (result == GameOPResultCode.NotExcute || result.IsGeneralSuccsess()) {
                result = GameOPResultCode.Success;
            }
            return result;
        }
        /// <summary>
        /// Only the plain quantity is removed, floored at 0; points, mission counts, logs and
        /// converted effects stay as they are.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success) {
                if (playerData.itemDictionary.ContainsKey(itemId))
                {
                    playerData.itemDictionary[itemId].quantity = Math.Max(playerData.itemDictionary[itemId].quantity - quantity, 0);
                }
            }
            result = GameOPResultCode.NotExcute;
            return result;
        }
    }
    public class SellItemGOP : GameOPBase
    {
        public int itemId;
        /// <summary>
        /// Number of units to sell; also the multiplier for the gold paid.
        /// </summary>
        public int itemQuantity;

        public SellItemGOP(int itemId, int itemQuantity)
        {
            this.itemId = itemId;
            this.itemQuantity = itemQuantity;
        }

        public override string levelConstriantName {
            get {
                return SubSystemType.ItemPage.ToString();
            }
        }

        public ItemDBEntity targetItem {
            get {
                ItemDBEntity item = new ItemDBEntity();
                item.itemId = itemId;
                item.quantity = itemQuantity;
                return item;
            }
        }

        /// <summary>
        /// Price times quantity, for example a sellGoldPrice of 15 and 4 units give 60 gold.
        /// targetItem is never null, so excelData must exist; execute checks this before the gold
        /// is used.
        /// </summary>
        public int totalGold {
            get {
                if (targetItem != null) {
                    return targetItem.excelData.sellGoldPrice * itemQuantity;
                }
                return 0;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData) 
        {
            if (result == GameOPResultCode.NotExcute) {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    result = GameOPResultCode.PlayerLevelIsNotEnough;
                    return result;
                }
                if (targetItem.excelData == null) {
                    result = GameOPResultCode.ItemNotFound;
                    return result;
                }

                // A price of zero or less marks the item as unsellable.
                if (targetItem.excelData.sellGoldPrice <= 0) {
                    result = GameOPResultCode.ThisItemCannotBeSold;
                    return result;
                }

                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(targetItem.itemId, itemQuantity);
                // The sale takes the delete's code. On failure the delete's rollback restores
                // nothing because its result is not Success, and it only resets that state.
                result = deleteItemGOP.execute(playerData);
                if (result == GameOPResultCode.Success) {
                    // The gold is granted by a separate gain, and its result is not checked.
                    GainItemGOP gainGold = new GainItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, totalGold);
                    gainGold.execute(playerData);
                } else {
                    deleteItemGOP.rollback(playerData);
                }
            }
            return result;
        }
        /// <summary>
        /// The sale is undone with new operations that remove the gold and give the items back;
        /// their results are not checked, so if the gold is no longer owned the delete fails while
        /// the items are still returned.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (result == GameOPResultCode.Success) {
                DeleteItemGOP deleteGold = new DeleteItemGOP(GameDefinitions.Instance.ITEM_GOLD_ID, totalGold);
                deleteGold.execute(playerData);
                GainItemGOP gainItemGOP = new GainItemGOP(itemId, itemQuantity);
                gainItemGOP.execute(playerData);
            }
            result = GameOPResultCode.NotExcute;
            return result;
        }
    }
}
