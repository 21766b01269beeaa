/*
 * Singleton manager that finds a dungeon's bonus rows by wave: either the row whose range holds
 * the wave, or the nearest range that starts after it.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	public class GDBonusExcelManager : DataWithIDManager<GDBonusExcelEntity, int>
	{
		public static GDBonusExcelManager Instance = new GDBonusExcelManager ();
			
		public List<GDBonusExcelEntity> getBonusListByDungeonId(string dungeonId)
		{
			return GetList.Where (a => a.dungeonId == dungeonId).ToList ();
		}

		public GDBonusExcelEntity getNowBonusByWave(string dungeonId, int wave)
		{
			var list = this.getBonusListByDungeonId (dungeonId);
			foreach (var item in list) 
			{
				if (item.waveRange.Start <= wave && item.waveRange.End >= wave)
				{
					return item;
				}
			}

			return null;
		}

		public GDBonusExcelEntity getNextBonusByWave(string dungeonId, int wave)
		{
			var list = this.getBonusListByDungeonId (dungeonId);
			// Only ranges starting fewer than this many waves ahead can win. With wave 5 and
			// starts 3, 8, 12, the distances are -2, 3 and 7, so the start-8 row is chosen. On a
			// tie, the earlier row is kept.
			int distance = 9999999;
			GDBonusExcelEntity bestAns = null;

			foreach (var item in list)
			{
				var thisDistance = item.waveRange.Start - wave;

				if (thisDistance > 0 && thisDistance < distance) 
				{
					distance = thisDistance;
					bestAns = item;
				}
			}

			return bestAns;
		}
	}
}
