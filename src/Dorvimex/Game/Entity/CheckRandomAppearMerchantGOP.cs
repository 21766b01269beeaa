/*
 * Rolls for surprise merchants after an episode. Every merchant in static data is run through
 * CheckMerchantGOP, and only those that are closed and do not auto-refresh can appear. Each such
 * merchant with a chance listed for episodeId gets one roll, and a hit creates or regenerates it
 * through CreateOrRefreshMerchantGOP. The result code is always NotExcute, so callers read
 * createdDict to see what appeared.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity {
	public class CheckRandomAppearMerchantGOP : GameOPBase {
		public string episodeId;
		public DateTime nowTime=GameDefinitions.DATETIME_MIN_VALUE;
		
		/// <summary>
		/// put created merchtant
		/// </summary>
		public Dictionary<string, MerchantDBEntity> createdDict = new Dictionary<string, MerchantDBEntity>();
		
		public CheckRandomAppearMerchantGOP(string episodeId, DateTime nowTime){
			this.episodeId = episodeId;
			this.nowTime = nowTime;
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
			
			foreach(MerchantExcelEntity excel in DataWithIDManager<MerchantExcelEntity,string>.Instance.GetList){
				CheckMerchantGOP mcAct = new CheckMerchantGOP(excel.id, nowTime);
				mcAct.execute(playerData);
				if(mcAct.enableStatus == MerchantEnableStatus.EnableAndNotAutoRefresh){
					if(mcAct.result == GameOPResultCode.MerchantIsClosed) {
						if(excel.randomAppearChance.ContainsKey(episodeId)){
							float chance = excel.randomAppearChance[episodeId];
							// The draw is multiplied by 100 before the comparison, so a chance of
							// 25 produces the merchant whenever the scaled draw is below 25.
							float rand = Convert.ToSingle(RandomGenerator.Instance.NextDouble() * 100);
							if(rand < chance){
								CreateOrRefreshMerchantGOP cmAct = new CreateOrRefreshMerchantGOP(excel.id, nowTime);
								cmAct.execute(playerData);
								createdDict.Add(excel.id, cmAct.resultMerchant);
							}
						}
					}
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
		
		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotExcute;
		}
	}
}
