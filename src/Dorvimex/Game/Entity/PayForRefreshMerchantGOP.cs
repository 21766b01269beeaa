/*
 * Pays for one manual stock refresh of a merchant, with a per-merchant limit taken from the
 * player's VIP level. The caller passes the refresh number it expects next, and it must be exactly
 * one above the stored refreshCount, so a repeated or stale request is rejected. When removing the
 * cost item returns a positive result, refreshCount goes up by one. payItem keeps the cost for the
 * caller to read, and the stock itself is not regenerated here.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class PayForRefreshMerchantGOP : GameOPBase {
		public string merchantId=string.Empty;
		public int nextRefreshCount;
		public ItemDBEntity payItem = new ItemDBEntity();
		
		public PayForRefreshMerchantGOP(string merchantId, int nextRefreshCount){
			this.merchantId=merchantId;
			this.nextRefreshCount=nextRefreshCount;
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
			
			MerchantExcelEntity excel = DataWithIDManager<MerchantExcelEntity,string>.Instance.GetDataByID(merchantId);
			if(excel==null){
				return result = GameOPResultCode.MerchantNotFoundInExcel;
			}
			
			if(!playerData.merchantDictionary.ContainsKey(merchantId)){
				return result = GameOPResultCode.MerchantIsNotExist;
			}			
			MerchantDBEntity merchant = playerData.merchantDictionary[merchantId];
			
			// Example: a stored refreshCount of 2 accepts only a nextRefreshCount of 3.
			if(merchant.refreshCount + 1 != nextRefreshCount){
				return result = GameOPResultCode.MerchantRefreshCountNotMatched;
			}
			
			int refreshCount = 0;
			
			// A merchant missing from the VIP table keeps the limit at 0, so every paid refresh is
			// refused.
			if(playerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount.ContainsKey(merchantId)){
				refreshCount = playerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount[merchantId];
			}
			
			if(merchant.refreshCount >= refreshCount){
				return result = GameOPResultCode.MerchantQuotaReachMaximumTimes;
			}else{
				ItemDBEntity paidItem = merchant.getRefreshCostItem;
				if(paidItem!=null){
					payItem = paidItem;
					DeleteItemGOP itemAct = new DeleteItemGOP(paidItem.itemId, paidItem.quantity);
					itemAct.execute(playerData);
					if(itemAct.result>0){
						merchant.refreshCount+=1;
					}
					return result = itemAct.result;
				}else{
					// A merchant with no refresh cost item is treated the same as one with no
					// refreshes left.
					return result = GameOPResultCode.MerchantQuotaReachMaximumTimes;
				}
			}
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
