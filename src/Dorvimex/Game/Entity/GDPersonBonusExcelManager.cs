/*
 * Singleton manager that looks up a dungeon's bonus rows by wave. It can return the range holding
 * a wave, the nearest range ahead, or every range whose start was passed between two waves.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	public class GDPersonBonusExcelManager : DataWithIDManager<GDPersonBonusExcelEntity, int>
	{
		public static GDPersonBonusExcelManager Instance = new GDPersonBonusExcelManager ();

		public List<GDPersonBonusExcelEntity> getBonusListByDungeonId(string dungeonId)
		{
			return GetList.Where (a => a.dungeonId == dungeonId).ToList ();
		}

		public GDPersonBonusExcelEntity getNowBonusByWave(string dungeonId, int wave)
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

		public GDPersonBonusExcelEntity getNextBonusByWave(string dungeonId, int wave)
		{
			var list = this.getBonusListByDungeonId (dungeonId);
			// The smallest positive gap from the wave to a range start wins. Equal gaps keep the
			// earlier row, and ranges starting at or before the wave are ignored.
			int distance = 9999999;
			GDPersonBonusExcelEntity bestAns = null;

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

		public List<GDPersonBonusExcelEntity> getAllBonusFromWaveToWave(string dungeonId, int lastWave, int nowWave)
		{
			var list = this.getBonusListByDungeonId (dungeonId);
			var result = new List<GDPersonBonusExcelEntity> ();
			foreach (var item in list)
			{
				// Start must lie in (lastWave, nowWave]. With lastWave 5 and nowWave 10, starts 6
				// and 10 match but 5 does not, so chained calls never repeat a row.
				if (item.waveRange.Start > lastWave && item.waveRange.Start <= nowWave) 
				{
					result.Add (item);
				}
			}

			return result;
		}


	}
}
