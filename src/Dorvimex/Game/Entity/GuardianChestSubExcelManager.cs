/*
 * Singleton manager for guardian chest steps. After loading, it groups the steps by groupId into
 * dictionaries sorted by subId.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Entity
{
	public class GuardianChestSubExcelManager : DataWithIDManager<GuardianChestSubExcelEntity, string>
	{
		public static GuardianChestSubExcelManager Instance = new GuardianChestSubExcelManager ();

		public Dictionary<int, SortedDictionary<int,GuardianChestSubExcelEntity>> groupSubTable = new Dictionary<int, SortedDictionary<int,GuardianChestSubExcelEntity>> ();

		protected override bool Init(bool forceInit = false)
		{
			// The base load must run first so that m_list is filled. A later row with the same
			// groupId and subId replaces the earlier one.
			bool inited = base.Init (forceInit);
			if (inited)
			{
				foreach (var item in this.m_list)
				{
					if (!groupSubTable.ContainsKey (item.groupId))
						groupSubTable.Add (item.groupId, new SortedDictionary<int, GuardianChestSubExcelEntity> ());

					groupSubTable [item.groupId] [item.subId] = item;
				}
			}

			return inited;
		}

		/// <summary>
		/// Returns the stored dictionary itself, so changes made by callers alter the table. An
		/// unknown group gets a new empty dictionary that is not stored.
		/// </summary>
		public SortedDictionary<int,GuardianChestSubExcelEntity> getOneGroup(int groupId)
		{
			if (groupSubTable.ContainsKey (groupId))
				return groupSubTable [groupId];
			else
				return new SortedDictionary<int, GuardianChestSubExcelEntity> ();
		}
	}
}
