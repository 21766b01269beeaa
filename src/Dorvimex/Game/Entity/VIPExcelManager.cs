/*
 * Converts a player's total diamonds into VIP level progress by finding the last level threshold
 * at or below the total.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Linq;

namespace Dorvimex.Game.Entity
{
	public class VIPExcelManager : DataWithIDManager<VIPExcelEntity,int>
	{

		public static VIPExcelManager Instance = new VIPExcelManager();
		public VIPLevelData getLevelDataFromDiamonds(int totalDiamond)
		{
			// BinarySearch needs GetList sorted by ascending totalDiamond. With thresholds 0, 100
			// and 500, a total of 300 returns ~2, so idx becomes 1. That gives currentExp 200 and
			// nextLevelExp 400.
			List<int> ls = (GetList.Select( x => x.totalDiamond)).ToList();
			int idx = ls.BinarySearch(totalDiamond);
			if(idx < 0)
			{
				idx = ~idx -1;
			}
			
			VIPLevelData data = new VIPLevelData();
			data.totalExp = totalDiamond;
			
			// A total below the first threshold leaves idx at -1, so level and the progress values
			// are never set.
			if (idx >= 0)
			{
				data.level = GetList[idx].level;
				
				if ( idx < GetList.Count - 1)
				{
					
					data.hasNextLevel = true;
					data.currentExp = totalDiamond - GetList[idx].totalDiamond;
					data.nextLevelExp = GetList[idx+1].totalDiamond - GetList[idx].totalDiamond;
				
					data.vipExcelData = GetList[idx];
				}
				else
				{
					data.hasNextLevel = false;
					data.currentExp = -1;
					data.nextLevelExp = -1;
					data.vipExcelData = GetList[Instance.GetList.Count-1];
				}
			}
			return data;
		}

	


	}
}
