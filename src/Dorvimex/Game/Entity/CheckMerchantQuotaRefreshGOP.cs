/*
 * Resets a player's paid refresh counter for one merchant when the shared refresh rule reports an
 * event later than the merchant's latestUpdateTime. It returns SuccessButRefreshTime when it reset
 * the counter and Success when nothing changed, so the caller can tell whether the quota was
 * restored.
 */
using System;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class CheckMerchantQuotaRefreshGOP : GameOPBase {
		public string merchantId=string.Empty;
		public DateTime curTime=DateTime.MinValue;
		public CheckMerchantQuotaRefreshGOP(string merchantId, DateTime curTime){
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
			
			MerchantExcelEntity excel = DataWithIDManager<MerchantExcelEntity,string>.Instance.GetDataByID(merchantId);
			if(excel==null){
				return result = GameOPResultCode.MerchantNotFoundInExcel;
			}
			
			if(playerData.merchantDictionary.ContainsKey(merchantId)){
				MerchantDBEntity merchantDB = playerData.merchantDictionary[merchantId];
				DorvimexTuple<DateTime, string> lastRefreshEvent=null;
				if(GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getLastEvent(
					merchantDB.latestUpdateTime, 
					curTime, 
					out lastRefreshEvent)){
					// Example: a latestUpdateTime of 09:00 and a rule event at 12:00 give 12:00 >
					// 09:00, so refreshCount drops to 0; latestUpdateTime itself is not changed
					// here.
					if(lastRefreshEvent.item1 > merchantDB.latestUpdateTime){
						merchantDB.refreshCount=0;
						return result = GameOPResultCode.SuccessButRefreshTime;
					}else{
						return result = GameOPResultCode.Success;
					}
				}else{
					return result = GameOPResultCode.Success;
				}
			}else{
				// Unlike CheckMerchantGOP, a merchant with no saved state is reported as missing
				// rather than as one to create.
				return result = GameOPResultCode.MerchantIsNotExist;
			}
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
