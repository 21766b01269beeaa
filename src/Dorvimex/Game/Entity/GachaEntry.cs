/*
 * Abstract base for gacha entries; the shown subclasses are a single item and a pool of entries.
 * Each entry has a chance weight, a quantity multiplier starting at 1, and the specId and
 * previousIdsFromRandomItem fields that subclasses set while drawing.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public abstract class GachaEntry
	{
		public int specId;

		public float chance;

		public int previousIdsFromRandomItem;

		public int quantityMultiply = 1;
		public abstract GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1);
		public abstract List<GachaItemExcelEntity> getAllItems();
		public abstract List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData);
		public abstract bool isUnlock(PlayerData playerData);
	}
}
