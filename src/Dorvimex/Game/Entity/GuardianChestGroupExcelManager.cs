/*
 * Table manager for guardian chest group rows, keyed by groupId.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Entity
{
	public class GuardianChestGroupExcelManager : DataWithIDManager<GuardianChestGroupExcelEntity, int>
	{
	}
}
