/*
 * Creates a player's merchant if it is missing and fills its slots with a fresh random stock
 * stamped with curTime. Existing slot entries are reused position by position, and new ones come
 * from the data factory. Any slot left beyond the new stock is removed from the table and deleted
 * through the factory. It runs only while result is NotExcute, so a second execute on the same
 * instance returns the earlier result without rerolling.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class CreateOrRefreshMerchantGOP : GameOPBase {
		public string merchantId=string.Empty;
		public MerchantDBEntity resultMerchant;
		public DateTime curTime=DateTime.MinValue;
		
		public CreateOrRefreshMerchantGOP(string merchantId, DateTime curTime){
			this.merchantId=merchantId;
			this.curTime=curTime;
		}
		
		public override string levelConstriantName {
			get{
				return SubSystemType.MerchantPage.ToString();
			}
		}
		
		public override GameOPResultCode execute (PlayerData playerData)
		{
			if(!playerData.isSubSystemAvalible(levelConstriantName)) {
				return result = GameOPResultCode.PlayerLevelIsNotEnough;
			}
			
			if(result == GameOPResultCode.NotExcute) {
				if(!playerData.merchantDictionary.ContainsKey(merchantId)){
					playerData.merchantDictionary.Add(
						merchantId,
						Dorvimex.Game.Factory.DataFactoryBase.Instance.createMerchant(playerData, playerData.playerDBEntity)
					);
				}
				resultMerchant=playerData.merchantDictionary[merchantId];
				// Set on every call so a merchant made by the factory carries the id it is stored
				// under.
				resultMerchant.merchantId=merchantId;
				
				//static data
				if(resultMerchant.excelEntity!=null){
					// update merchant data
					playerData.merchantDictionary[merchantId].latestUpdateTime=curTime;
					
					// Each tuple holds the sold item, the price item and an item type id, in that
					// order.
					List<DorvimexTuple<ItemDBEntity,ItemDBEntity,int>> items=resultMerchant.excelEntity.getRandomSoldItems(playerData);
					var curPos = 0;
					foreach(DorvimexTuple<ItemDBEntity,ItemDBEntity,int> item in items){
						MerchantItemDBEntity merchantItem = null;
						if(resultMerchant.itemTable.ContainsKey(curPos)) {
							merchantItem = resultMerchant.itemTable[curPos];
						}else {
							merchantItem = Dorvimex.Game.Factory.DataFactoryBase.Instance.createMerchantItem(
								playerData,
								resultMerchant
							);
							resultMerchant.itemTable.Add(curPos, merchantItem);
						}
						// Positions are renumbered from 0 in stock order, and every refreshed slot
						// becomes unsold.
						merchantItem.pos=curPos++;
						merchantItem.soldItemId=item.item1.itemId;
						merchantItem.soldItemQuantity=item.item1.quantity;
						merchantItem.priceItemId=item.item2.itemId;
						merchantItem.priceItemQuantity=item.item2.quantity;	
						merchantItem.isSoldOut=false;
						merchantItem.itemTypeId = item.item3;
					}
					// Example: a table holding slots 0 to 5 and a new stock of 4 items leave
					// curPos at 4, so slots 4 and 5 are collected here for removal.
					var removedList = resultMerchant.itemTable.Where(i=>i.Key >= curPos).Select(i=>i.Value).ToList();
					if(removedList!=null){
						if(removedList.Count>0){
							foreach(MerchantItemDBEntity i in removedList){
								// Removal uses the item's pos, so it relies on pos matching the
								// item's table key.
								resultMerchant.itemTable.Remove(i.pos);
								DataFactoryBase.Instance.DeleteMerchantItem(playerData, i);
							}
						}
					}
				}
				return result = GameOPResultCode.Success;
			}
			return result;
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
