/*
 * Exchanges omni soul gems one for one into the soul gem of a specific hero. targetItem and
 * omniSoulgem build new item records on each access, both with the same quantity. The exchange
 * needs the target item to carry the hero soul gem attribute and the player to own that hero with
 * a rank above 0. The omni gems are removed first, and the target gems are granted only if that
 * removal returns a positive result.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class TransformOmniToSoulGemGOP : GameOPBase {
		public int itemId;
		public int quantity;
		
		public TransformOmniToSoulGemGOP(int itemId, int quantity){
			this.itemId=itemId;
			this.quantity=quantity;
		}
		
		public override string levelConstriantName {
			get{
				return SubSystemType.TransformOmniToSoulGem.ToString();
			}
		}		
		
		public ItemDBEntity targetItem {
			get{
				ItemDBEntity item = new ItemDBEntity();
				item.itemId=itemId;
				item.quantity=quantity;
				return item;
			}
		}
		
		public ItemDBEntity omniSoulgem {
			get{
				ItemDBEntity item = new ItemDBEntity();
				item.itemId=GameDefinitions.Instance.ITEM_OMNI_SOULGEM_ID;
				item.quantity=quantity;
				return item;
			}
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			if(result == GameOPResultCode.NotExcute) {
				if(!playerData.isSubSystemAvalible(levelConstriantName)) {
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				
				if(targetItem.excelData==null){
					return result = GameOPResultCode.ItemNotFound;
				}
				
				if(!targetItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem)){
					return result = GameOPResultCode.CannotTransformToThisItem;
				}
				
				bool isAvaliable = false;
				// The attribute's baseValue serves as the hero key in the player's hero
				// dictionary.
				ItemAttribute attr = targetItem.excelData.itemAttributes[AttributeType.ItemHeroSoulGem];
				if(playerData.heroDictionary.ContainsKey(attr.baseValue)){
					if(playerData.heroDictionary[attr.baseValue].rank > 0){
						isAvaliable = true;
					}
				}
				if(!isAvaliable){
					return result = GameOPResultCode.HeroNotFound;
				}else{
					// Example: a quantity of 4 removes 4 omni gems and, if that works, grants 4 of
					// the target gem.
					DeleteItemGOP itemAct = new DeleteItemGOP(omniSoulgem.itemId, omniSoulgem.quantity);
					itemAct.execute(playerData);
					
					if(itemAct.result>0){
						GainItemGOP gainAct = new GainItemGOP(targetItem.itemId, targetItem.quantity, 0f);
						gainAct.execute(playerData);
						
						return result = gainAct.result;
					}else{
						return result = itemAct.result;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Only returns NotExcute, so omni gems already removed are not given back here.
		/// </summary>
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
