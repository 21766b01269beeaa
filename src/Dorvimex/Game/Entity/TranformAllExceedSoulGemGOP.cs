/*
 * Converts every soul gem of a hero at maximum star into soul gem dust. check gathers those gem
 * stacks and the dust total without changing the inventory, so it can also serve as a preview.
 * execute runs check, deletes each gathered stack in full and grants all the dust in one
 * GainItemGOP call. Like the other one-shot operations, execute does its work only while result is
 * NotExcute.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class TranformAllExceedSoulGemGOP : GameOPBase {
		public int totaldust;
		public List<ItemDBEntity> targetItems = new List<ItemDBEntity>();
		
		public TranformAllExceedSoulGemGOP(){}
		
		public override string levelConstriantName {
			get{
				return SubSystemType.TranformAllExceedSoulGem.ToString();
			}
		}
		
		public void check(PlayerData playerData) {			
			int count = 0;
			// Reset on every call so that repeated checks do not pile up stacks.
			targetItems=new List<ItemDBEntity>();
			foreach(HeroDBEntity hero in playerData.heroDictionary.Values){
				if(hero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO){
					if(playerData.itemDictionary.ContainsKey(hero.heroExcelEntity.soulGemItemId)){
						ItemDBEntity item = playerData.itemDictionary[hero.heroExcelEntity.soulGemItemId];
						if(item.quantity > 0){
							count+=item.quantity;
							targetItems.Add(item);
						}
					}
				}
			}
			// Example: stacks of 3 and 5 gems with a DUST_PER_SOULGEM of 10 give 80 dust.
			totaldust = count * GameDefinitions.Instance.DUST_PER_SOULGEM;
		}
		
		public override GameOPResultCode execute (PlayerData playerData)
		{
			if(result == GameOPResultCode.NotExcute) {
				if(!playerData.isSubSystemAvalible(levelConstriantName)) {
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				check(playerData);
				
				if(targetItems.Count==0){
					return result = GameOPResultCode.NoSoulGemTransform;
				}else{
					int removeCount = 0;
					foreach(ItemDBEntity item in targetItems){
						DeleteItemGOP itemAct = new DeleteItemGOP(item.itemId, item.quantity);
						itemAct.execute(playerData);
						removeCount+=item.quantity;
					}
					
					GainItemGOP gainAct = new GainItemGOP(GameDefinitions.Instance.ITEM_SOULGEM_DUST_ID, totaldust, 0f);
					gainAct.execute(playerData);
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
