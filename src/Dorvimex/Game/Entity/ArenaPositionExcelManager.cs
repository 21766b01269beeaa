/*
 * Singleton manager that maps an arena rank to its reward row by binary search over the sorted
 * band starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
	public class ArenaPositionExcelManager : DataWithIDManager<ArenaPositionExcelEntity, int>
	{
		public static ArenaPositionExcelManager Instance = new ArenaPositionExcelManager();

		private List<int> _startIntList;
		/// <summary>
		/// Built once on first read and then cached, so later changes to the table are not
		/// reflected.
		/// </summary>
		public List<int> startIntList
		{
			get
			{
				if(_startIntList == null)
				{
					_startIntList = GetList.Select(a => a.positionFrom).ToList();
					_startIntList.Sort();
				}
				return _startIntList;
			}
		}

		public ArenaPositionExcelEntity getBonusByRank(int rank)
		{
			// With starts 1, 11, 51 and rank 30, BinarySearch returns ~2, so index becomes 1, the
			// 11-50 row. Ranks outside every band give null. GetList must be in the same ascending
			// positionFrom order for the index to match.
			int index = startIntList.BinarySearch(rank);

			if (index < 0)
			{
				index = ~index - 1;
			}

			if (index >= 0 && index < GetList.Count) 
			{
				ArenaPositionExcelEntity result = GetList [index];

				if (rank >= result.positionFrom && rank <= result.positionTo) {
					return result;
				}
			}

			return null;
		}
	}
}
