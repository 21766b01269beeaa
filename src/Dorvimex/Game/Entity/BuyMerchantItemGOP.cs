/*
 * Buys one slot from a player's merchant. It first checks that the merchant page is unlocked, that
 * the merchant exists in static data and among the player's merchants, and that the slot exists
 * and is not sold out. It then removes the price items through DeleteItemGOP and grants the sold
 * items through GainItemGOP. If granting fails, the payment is rolled back so the player keeps
 * their price items. On success it marks the slot sold out and adds one to the buy-merchant-item
 * mission count.
 */
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity {
	public class BuyMerchantItemGOP : GameOPBase {
		public int pos;
		public string merchantId=string.Empty;
		
		public BuyMerchantItemGOP(string merchantId, int pos){
			this.merchantId=merchantId;
			this.pos=pos;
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
			MerchantDBEntity merchantDB = playerData.merchantDictionary[merchantId];
			
			if(!merchantDB.itemTable.ContainsKey(pos)){
				return result = GameOPResultCode.MerchantItemPosIsNotExist;
			}
			MerchantItemDBEntity merchantItemDB = merchantDB.itemTable[pos];
			
			// A sold-out slot stays unbuyable until CreateOrRefreshMerchantGOP sets isSoldOut back
			// to false.
			if(merchantItemDB.isSoldOut){
				return result = GameOPResultCode.MerchantItemIsSoldOut;
			}
			
			DeleteItemGOP costAct = new DeleteItemGOP(
				merchantItemDB.priceItemId,
				merchantItemDB.priceItemQuantity
			);
			costAct.execute(playerData);
			// A positive result code from the sub-operation counts as success here; any other code
			// is passed back to the caller unchanged.
			if(costAct.result>0){
				GainItemGOP gainAct = new GainItemGOP(
					merchantItemDB.soldItemId,
					merchantItemDB.soldItemQuantity,
					0f
				);
				gainAct.execute(playerData);
				if(gainAct.result>0){
					merchantItemDB.isSoldOut = true;
					
					// The mission counter is keyed by the merchant's static id taken from its
					// excel entity.
					playerData.missionController.addMissionCount(MissionRequireType.BuyMerchantItemCount, 1, merchantDB.excelEntity.id);
										
					return result = GameOPResultCode.Success;
				}else{
					costAct.rollback(playerData);
					return result = gainAct.result;
				}
			}else{
				return result = costAct.result;
			}
		}
		
		/// <summary>
		/// Only returns NotExcute and leaves player data alone, so a completed purchase is not
		/// undone here.
		/// </summary>
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
