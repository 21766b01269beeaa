/*
 * Singleton manager that selects daily bonus rows by calendar month and day count.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Entity
{
	public class DailyBonusExcelManager : DataWithIDManager<DailyBonusExcelEntity, int>
	{
		public static DailyBonusExcelManager Instance = new DailyBonusExcelManager ();

		public DailyBonusExcelEntity getDataByYMD( int year, int month, int dayCount )
		{
			// Returns the first matching row in table order, or null if none matches.
			var query = this.GetList.Where (entry => entry.year == year && entry.month == month && entry.dayCount == dayCount);

			return query.FirstOrDefault ();
		}

		public SortedDictionary<int, DailyBonusExcelEntity> getDataListByYM( int year, int month )
		{
			var query = this.GetList.Where (entry => entry.year == year && entry.month == month);

			// Keyed and sorted by dayCount. Two rows with the same dayCount in one month make
			// ToDictionary throw.
			var dict = new SortedDictionary<int, DailyBonusExcelEntity> (query.ToDictionary (item => item.dayCount));
				
			return dict;
		}

	}
}
