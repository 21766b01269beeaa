/*
 * Decides whether a merchant can be shown at nowTime and whether it needs regenerating. The static
 * entry's isAutoRefresh result picks the path. Auto-refreshing merchants report
 * SuccessAndMerchantRefreshed when no saved state exists or when a refresh event has passed since
 * latestUpdateTime. Other merchants stay open only until latestUpdateTime plus the configured
 * OpenTime. The enableStatus and merchantDB fields stay readable after execute, and
 * CheckRandomAppearMerchantGOP reads enableStatus to pick closed merchants that do not
 * auto-refresh.
 */
using System;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class CheckMerchantGOP : GameOPBase {
		public MerchantDBEntity merchantDB;
		public string merchantId=string.Empty;
		public DateTime nowTime=GameDefinitions.DATETIME_MIN_VALUE;
		public MerchantEnableStatus enableStatus;
		
		public CheckMerchantGOP(string merchantId, DateTime nowTime){
			this.merchantId=merchantId;
			this.nowTime=nowTime;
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
			
			// Set before the level check below so callers can read the status even when the
			// merchant is disabled.
			enableStatus = excel.isAutoRefresh(playerData.playerDBEntity);
			if(playerData.merchantDictionary.ContainsKey(merchantId)){
				merchantDB = playerData.merchantDictionary[merchantId];
			}
			
			if(enableStatus==MerchantEnableStatus.DisableDueToLevel){
				return result = GameOPResultCode.MerchantIsNotEnableDueToLevel;
			}				
			
			if(enableStatus==MerchantEnableStatus.EnableAndAutoRefresh){
				DorvimexTuple<DateTime, string> lastUpdateEvent = null;
				// No saved state means the merchant was never generated, so the caller is told to
				// create it.
				if(merchantDB==null){
					return result = GameOPResultCode.SuccessAndMerchantRefreshed;
				}

				// has update rule event
				bool hasUpdateRule = excel.autoRefreshTime.getLastEvent(merchantDB.latestUpdateTime ,nowTime ,out lastUpdateEvent);
				if(!hasUpdateRule){
					// With no refresh event pending, the recycle merchant opens only if at least
					// one hero has reached the maximum star; the first such hero ends the loop
					// with Success.
					if(merchantId == GameDefinitions.Instance.RECYCLE_MERCHANT_ID) {
						// does player has eligible hero?
						bool hasEligible = false;
						foreach(HeroDBEntity hero in playerData.heroDictionary.Values){
							if(hero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO){
								hasEligible=true;
								return result = GameOPResultCode.Success;
							}
						}
						return result = GameOPResultCode.MerchantIsClosed;
					}
					
					return result = GameOPResultCode.Success;
				}else{
					// an update event has passed since the latest update
					return result = GameOPResultCode.SuccessAndMerchantRefreshed;
				}
			}else if(enableStatus==MerchantEnableStatus.EnableAndNotAutoRefresh){
				// not enable shop
				if(merchantDB==null){
					return result = GameOPResultCode.MerchantIsClosed;
				}
				
				// check server time
				DateTime closeDateTime = merchantDB.latestUpdateTime.Add(merchantDB.excelEntity.OpenTime);
				// Example: a merchant updated at 10:00 with a two hour OpenTime closes at 12:00,
				// and a nowTime of exactly 12:00 already counts as closed because the test is
				// less-or-equal.
				if(closeDateTime <= nowTime){
					// opening time is over
					return result = GameOPResultCode.MerchantIsClosed;
				}else{
					return result = GameOPResultCode.Success;
				}
			}
			// Reached for any enable status other than the three handled above.
			return result = GameOPResultCode.NotExcute;
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
