/*
 * Singleton manager over arena rank rows that turns total exp into level progress and looks rows
 * up by level. Levels below the table are clamped to the first row, and a synthetic row is made
 * for any level past the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.Data;

using Dorvimex.Game;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Entity
{
	public class ArenaRankExcelManager : DataWithIDManager<ArenaRankExcelEntity, int>
	{
		public static ArenaRankExcelManager Instance = new ArenaRankExcelManager();


		public ArenaRankLevelData getLevelDataFromExp(int totalExp)
		{
			List<int> ls = this.GetList.Select(x => x.exp).ToList();
			// Exp values must ascend in table order. With thresholds 0, 100, 300 and 150 exp,
			// BinarySearch returns ~2 and index becomes 1, so currentExp is 50 and nextLevelExp is
			// 200. Exp below the first threshold leaves index at -1, with only totalExp set.
			int index = ls.BinarySearch(totalExp);

			if (index < 0)
			{
				index = ~index - 1;
			}

			ArenaRankLevelData result = new ArenaRankLevelData ();
			result.totalExp = totalExp;
			if (index >= 0) 
			{
				result.level = this.GetList [index].level;
				if (index < GetList.Count - 1) 
				{
					result.hasNextLevel = true;
					result.currentExp = totalExp - this.GetList [index].exp;
					result.nextLevelExp = this.GetList [index + 1].exp - this.GetList [index].exp;

					result.excelEntity = this.GetList [index];
				} 
				else
				{
					result.hasNextLevel = false;

					result.currentExp = totalExp - this.GetList [index].exp;
					result.nextLevelExp = -1;

					result.excelEntity = this.GetList [Instance.GetList.Count - 1];
				}

			}

			return result;
		}

		public ArenaRankExcelEntity getDataFromLevel(int level)
		{
			ArenaRankExcelEntity result = null;

			if (GetList.Count > 0) 
			{
				if (level <= GetList [0].level) 
				{
					result = GetList [0];
				} 
				else if (level > GetList [GetList.Count - 1].level)
				{
					// This row past the top level is built here and not stored; its exp threshold
					// can never be reached.
					ArenaRankExcelEntity add = new ArenaRankExcelEntity ();
					add.level = GetList [GetList.Count - 1].level + 1;
					add.exp = int.MaxValue;

					result = add;
				} 
				else
				{
					result = GetDataByID (level);
				}


			}

			return result;
		}
	}
}
